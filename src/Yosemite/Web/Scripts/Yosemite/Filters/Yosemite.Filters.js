// A product list's filters travel as one "filters" value: the Base64 of the UTF-8 JSON of { code: value } or
// { code: { min: value, max: value } }. On submit, the fields naming a filter (data-filter, data-filter-key) are
// gathered into it.
$(document).on('submit', 'form[data-filters]', function () {
    var filters = {};
    $(this).find('[data-filter]').each(function () {
        var code = $(this).attr('data-filter'), key = $(this).attr('data-filter-key'), value = $(this).val();
        if (value) {
            if (key) {
                filters[code] = filters[code] || {};
                filters[code][key] = value;
            } else {
                filters[code] = value;
            }
        }
    });
    $(this).find('input[name=filters]').val($.isEmptyObject(filters) ? '' : btoa(unescape(encodeURIComponent(JSON.stringify(filters)))));
});
