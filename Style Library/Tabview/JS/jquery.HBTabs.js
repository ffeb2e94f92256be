// Moves the web parts whose titles are listed into jQuery UI tabs inside the element divId, in the
// order given, and keeps the selected tab in a cookie named after divId.
function GenerateTabs(webPartTitles, divId) {
    if (!webPartTitles) {
        return;
    }
    var container = jQuery("#" + divId);
    var tabList = jQuery("<ul></ul>").appendTo(container);

    jQuery.each(webPartTitles, function (index, title) {
        title = jQuery.trim(title);
        var webPart = jQuery("div.ms-webpart-chrome").filter(function () {
            return jQuery.trim(jQuery(this).find("h2.ms-webpart-titleText").first().text()) === title;
        }).first();
        if (webPart.length === 0) {
            return;
        }
        var panelId = divId + "_tab" + index;
        var link = jQuery("<a></a>").attr("href", "#" + panelId).text(title);
        tabList.append(jQuery("<li></li>").append(link));
        jQuery("<div></div>").attr("id", panelId).append(webPart).appendTo(container);
    });

    container.tabs({
        active: parseInt(jQuery.cookie(divId), 10) || 0,
        activate: function (event, ui) {
            jQuery.cookie(divId, ui.newTab.index());
        }
    });
}
