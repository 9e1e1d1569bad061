// The checkout page: one element (data-model="Yosemite.Checkout") holding the steps (data-step, 0 to 3). A step before
// the current one shows its recap (data-recap-url), the current one its form (data-url), the later ones nothing.
// The controllers' replies move it on with ko.dataFor($('[data-model="Yosemite.Checkout"]').get(0)).step(n).
var Yosemite = window.Yosemite || {};

Yosemite.Checkout = function (element) {
    this.step = function (n) {
        $(element).find('section[data-step]').each(function () {
            var section = $(this), index = parseInt(section.attr('data-step'), 10);
            var url = index < n ? section.attr('data-recap-url') : index === n ? section.attr('data-url') : null;
            var content = section.children('div').empty();
            if (url) {
                content.load(url, function () {
                    if ($.validator && $.validator.unobtrusive) {
                        $.validator.unobtrusive.parse(content);
                    }
                });
            }
        });
    };
};

// Only the element's model is needed of knockout: ko.dataFor gives the model the element was bound to.
window.ko = window.ko || {
    dataFor: function (element) {
        return $(element).data('viewModel');
    }
};

$(function () {
    $('[data-model="Yosemite.Checkout"]').each(function () {
        var model = new Yosemite.Checkout(this);
        $(this).data('viewModel', model);
        model.step(parseInt($(this).attr('data-step'), 10));
    });

    // A link or button with data-checkout-step goes to that step, reporting its virtual page (its own
    // data-track if it has one, else its step's) to analytics.
    $(document).on('click', '[data-checkout-step]', function (event) {
        var target = $(this), checkout = $('[data-model="Yosemite.Checkout"]').get(0);
        var trackUrl = (target.is('[data-track]') ? target : target.closest('section[data-step]')).attr('data-track');
        event.preventDefault();
        if (trackUrl) {
            Yosemite.tracker.trackPage(trackUrl);
        }
        ko.dataFor(checkout).step(parseInt(target.attr('data-checkout-step'), 10));
    });
});
