/* The setup wizard: the progress of the store configuration polled until it is complete (its forms and links go
   through MVC's unobtrusive Ajax). */
$(function () {
    $('[data-setup-progress]').each(function () {
        var panel = $(this);
        (function poll() {
            $.ajax({ url: panel.attr('data-setup-progress'), type: 'POST', dataType: 'json' }).done(function (progress) {
                if (progress) {
                    panel.find('progress').val(progress.Progress);
                    panel.find('[data-setup-message]').text(progress.Message);
                    if (progress.Error) {
                        panel.find('[data-setup-error]').show();
                        return;
                    }
                    if (progress.Complete) {
                        panel.find('[data-setup-complete]').show();
                        document.location.href = panel.attr('data-setup-summary');
                        return;
                    }
                }
                setTimeout(poll, 1000);
            }).fail(function () {
                // The site restarts once its web.config is written: ask again.
                setTimeout(poll, 1000);
            });
        })();
    });
});
