// The site's own script: notifications and analytics called by the controllers' JavaScript replies.
var Yosemite = window.Yosemite || {};

// Shows a notification (type: Confirmation, Error, Warning, Information or Debug) in the page's list.
Yosemite.notify = function (type, message) {
    if (type !== 'Debug' || Yosemite.debug) {
        $('<li/>').addClass(type.toLowerCase()).text(message).appendTo('#notifications');
    }
};

// Sends virtual pages and events to the analytics loaded by Analytics/Tracking, if any.
Yosemite.tracker = {
    trackPage: function (url) {
        if (window.ga) {
            ga('send', 'pageview', url);
        }
    },
    trackEvent: function (tracker, category, action, label, value, nonInteraction) {
        if (window.ga) {
            ga((tracker ? tracker + '.' : '') + 'send', 'event', category, action, label, value, { nonInteraction: nonInteraction });
        }
    }
};
