/*
 * Checks that a value set through CookieContext goes into the response's CookieContext cookie.
 * Once that cookie's value is copied into a later request, the value is read back as a Guid.
 */
using System;
using System.Web;
using Melreza.WebStore.Yosemite.Web.Runtime.UserContext;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class CookieContextTests
    {
        [Fact]
        public void AValueSetInTheCookieIsReadBackOnTheNextRequestAsItsType()
        {
            var first = TestHttp.NewContext();
            var catalogId = Guid.NewGuid();
            new CookieContext(new HttpContextWrapper(first)).Set("CatalogId", catalogId);

            var next = TestHttp.NewContext();
            next.Request.Cookies.Add(new HttpCookie("CookieContext", first.Response.Cookies["CookieContext"].Value));

            Assert.Equal(catalogId, new CookieContext(new HttpContextWrapper(next)).Get<Guid>("CatalogId"));
        }
    }
}
