using System;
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
            // The application's paths, as ASP.NET sets them: without them Mono's web configuration (and with it
            // ConfigurationManager.GetSection and MemoryCache) fails once System.Web is loaded.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var context = new HttpContext(new HttpRequest("", url, query), new HttpResponse(new StringWriter()));
            var session = new HttpSessionStateContainer("test", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
            SessionStateUtility.AddHttpSessionStateToContext(context, session);
            HttpContext.Current = context;
            return context;
        }

        /// <summary>The context as MVC sees it, its request coming from the given page and made with the given HTTP method.</summary>
        public class Wrapper : HttpContextWrapper
        {
            private readonly HttpRequestBase _request;

            public Wrapper(HttpContext context, Uri referrer = null, string httpMethod = "GET") : base(context)
            {
                _request = new RequestWrapper(context.Request, referrer, httpMethod);
            }

            public override HttpRequestBase Request { get { return _request; } }
        }

        private class RequestWrapper : HttpRequestWrapper
        {
            private readonly Uri _referrer;
            private readonly string _httpMethod;

            public RequestWrapper(HttpRequest request, Uri referrer, string httpMethod) : base(request)
            {
                _referrer = referrer;
                _httpMethod = httpMethod;
            }

            public override Uri UrlReferrer { get { return _referrer; } }

            public override string HttpMethod { get { return _httpMethod; } }
        }
    }
}
