/*
 * Looks up, in the YosemiteConfiguration emails collection, the template configured for an event
 * code and reports whether one exists.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Helpers
{
    public static class EmailTemplateHelper
    {
        public static bool IsAvailable(string code, out string templateCode)
        {
            // templateCode stays empty whenever false is returned: no configuration registered, or
            // no element whose On matches code.
            templateCode = string.Empty;

            var yc = DependencyResolver.Current.GetService<YosemiteConfiguration>();

            if (yc == null)
            {
                return false;
            }

            // The match is ordinal and ignores case, and the first matching element wins when
            // several share an On value.
            var te =
                yc.Emails.Cast<TemplateElement>()
                    .FirstOrDefault(te1 => te1.On.Equals(code, StringComparison.OrdinalIgnoreCase));

            var result = te != null;

            if (te != null)
            {
                templateCode = te.Code;
            }

            return result;
        }
    }
}
