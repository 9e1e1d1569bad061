/*
 * Registers the MVC Setup area and maps eight fixed URLs, one per action, all handled by the Setup
 * controller. None of the routes takes parameters, so other paths under Setup are not matched
 * here.
 */
using System;
using System.Web.Mvc;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup
{
    public class SetupAreaRegistration : AreaRegistration 
    {
        public override String AreaName { get { return "Setup"; } }
        public override void RegisterArea(AreaRegistrationContext context) 
        {
            // The bare Setup URL maps to Index; every other route is named Setup- followed by its
            // URL segment, which is also its action.
            context.MapRoute("Setup", "Setup", new { controller = "Setup", action = "Index" });
            context.MapRoute("Setup-NewAccount", "Setup/NewAccount", new { controller = "Setup", action = "NewAccount" });
            context.MapRoute("Setup-Configuration", "Setup/Configuration", new { controller = "Setup", action = "Configuration" });
            context.MapRoute("Setup-Login", "Setup/Login", new { controller = "Setup", action = "Login" });
            context.MapRoute("Setup-RemindPassword", "Setup/RemindPassword", new { controller = "Setup", action = "RemindPassword" });
            context.MapRoute("Setup-Start", "Setup/Start", new { controller = "Setup", action = "Start" });
            context.MapRoute("Setup-GetProgress", "Setup/GetProgress", new { controller = "Setup", action = "GetProgress" });
            context.MapRoute("Setup-Summary", "Setup/Summary", new { controller = "Setup", action = "Summary" });
        } 
    }
}
