// Shows the basket count (Basket/Count) in the elements that name its URL, on load and after each ajax post.
Yosemite.basketCount = function () {
    $('[data-basket-count]').each(function () {
        var element = $(this);
        $.ajax({ url: element.attr('data-basket-count'), cache: false, dataType: 'json' }).done(function (count) {
            element.text(count);
        });
    });
};

$(Yosemite.basketCount);
$(document).ajaxComplete(function (event, xhr, settings) {
    if (settings.type && settings.type.toUpperCase() === 'POST') {
        Yosemite.basketCount();
    }
});
