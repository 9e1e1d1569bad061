using System.IO;
using System.Web;
using System.Web.SessionState;

namespace Melreza.WebStore.Tests
{
    /// <summary>An HttpContext with a session, as ASP.NET gives a request.</summary>
    public static class TestHttp
    {
        public static HttpContext NewContext(string url = "http://127.0.0.1/", string query = "")
        {
            var context = new HttpContext(new HttpRequest("", url, query), new HttpResponse(new StringWriter()));
            var session = new HttpSessionStateContainer("test", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
            SessionStateUtility.AddHttpSessionStateToContext(context, session);
            HttpContext.Current = context;
            return context;
        }
    }
}
