/* The setup wizard: forms posted by Ajax (a script answer redirects, a form answer takes the place of the form),
   links loading a form into a panel, and the progress of the store configuration polled until it is complete. */
$(function () {
    $(document).on('submit', 'form[data-setup-ajax]', function (e) {
        var form = $(this);
        e.preventDefault();
        $.ajax({ url: form.attr('action'), type: 'POST', data: form.serialize() }).done(function (data, status, xhr) {
            // jQuery has already run a script answer.
            if (!/javascript/.test(xhr.getResponseHeader('Content-Type'))) {
                form.replaceWith(data);
            }
        });
    });

    $(document).on('click', 'a[data-setup-load]', function (e) {
        e.preventDefault();
        $($(this).attr('data-setup-load')).load(this.href);
    });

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
