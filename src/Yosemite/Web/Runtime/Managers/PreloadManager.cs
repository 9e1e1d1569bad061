/*
 * Warms up the web store by sending HTTP requests to its own MVC actions from a background task,
 * once for each data-store configuration (a culture, country and currency combination). Start
 * picks the configurations and a strategy, then runs one preload at a time by holding a shared
 * lock. The strategy handles configurations in parallel. For each one, a fresh cookie container is
 * primed by posting culture, country and currency, and then the static requests from the preload
 * configuration and the catalog pages are hit. URLs are built by a UrlHelper tied to the
 * HttpContext captured at construction, because worker threads have none of their own. Each hit is
 * counted in a shared counter and logged, and a failure inside one hit is logged without stopping
 * the rest.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Melreza.WebStore.Client;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using System.Diagnostics;
using System.Threading.Tasks;
#endregion

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Its state outlives a single Start call: the lock and the hit counter are shared, so
    /// overlapping Start calls on the same instance queue behind each other instead of running
    /// together.
    /// </summary>
    public class PreloadManager : IPreloadManager
    {
        #region Private Fields

        private ILogger _logger;
        private UrlHelper _urlHelper;
        private YosemiteConfiguration _configuration;
        /// <summary>
        /// Reset at the start of each run while the lock is held, and incremented with Interlocked
        /// by parallel hits. It supplies the per-hit numbers in the log and the final total.
        /// </summary>
        private int _hitCount;
        private Lazy<WebStoreContext> _webStoreContext;
        /// <summary>
        /// Deferred, so the store client is first asked for its context when GetConfigurations runs
        /// on the background task, not in the constructor.
        /// </summary>
        private Lazy<StoreContext> _defaultStoreContext; 

        // This manager shouldn't be instancied on each request
        // here is an hack to recreate the http context outside the http context that instanciated the manager
        private HttpContextInfo _contextInfo;
        /// <summary>
        /// Guards a whole preload run. Only the task holding it resets _hitCount and invokes a
        /// strategy.
        /// </summary>
        object _lock = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// The given context must have a Request with a Url, because HttpContextInfo reads its
        /// scheme and host. The context is kept and reused later on thread-pool threads.
        /// </summary>
        public PreloadManager(HttpContext httpContext, YosemiteConfiguration configuration, ILogger logger, Lazy<WebStoreContext> webstoreContext)
        {
            _logger = logger;
            _configuration = configuration;
            _webStoreContext = webstoreContext;
            _defaultStoreContext = new Lazy<StoreContext>(() => _webStoreContext.Value.StoreClient.GetContext());
            // The RouteData is empty, so generated URLs depend only on the controller, action and
            // route values passed to Action, plus the protocol and host.
            _urlHelper = new UrlHelper(new RequestContext(new HttpContextWrapper(httpContext), new RouteData()));
            _contextInfo = new HttpContextInfo(httpContext, _configuration);
        }

        #endregion

        #region IPreloadManager Members


        /// <summary>
        /// Returns at once and leaves the work to a thread-pool task. Configurations and strategy
        /// are resolved before the lock is taken. An unsupported name therefore throws
        /// NotSupportedException inside the task before any log line or wait, and the caller of
        /// Start does not receive it.
        /// </summary>
        public void Start(string strategy, string dataStoreConfiguration)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                // Retrieve configurations and delegate strategy
                IEnumerable<DataStoreConfiguration> configurations = GetConfigurations(dataStoreConfiguration);
                Action<IEnumerable<DataStoreConfiguration>> strategyAction = GetStrategy(strategy);

                // This first try only tells whether another preload holds the lock, for logging. The
                // TryEnter below is what actually waits for the running preload.
                bool entered = Monitor.TryEnter(_lock);
                // When the quick attempt fails, another run is in progress, so a waiting message
                // is logged before the blocking attempt.
                if (!entered)
                {
                    _logger.Log(LogLevel.Information, String.Format("Preload is running, waiting for completion. strategy : '{0}', dataStoreConfiguration : '{1}'", strategy, dataStoreConfiguration));
                }

                // The short-circuit skips the second TryEnter when the first one already
                // succeeded. For example, a second Start arriving during a long full run logs
                // "waiting", then blocks up to five minutes; if the first run still holds the
                // lock, it returns without preloading.
                if (!entered && !Monitor.TryEnter(_lock, TimeSpan.FromMinutes(5)))
                {
                    _logger.Log(LogLevel.Information, String.Format("Preload is running for more than 5 minutes. The operation has been aborted. strategy : '{0}', dataStoreConfiguration : '{1}'", strategy, dataStoreConfiguration));
                    return;
                }
                try
                {
                    // Cleared while the lock is held, so the total logged at the end counts only
                    // this run's hits.
                    _hitCount = 0;
                    _logger.Log(LogLevel.Information, String.Format("Preload started. strategy : '{0}', dataStoreConfiguration : '{1}'", strategy, dataStoreConfiguration));
                    try
                    {
                        var watch = Stopwatch.StartNew();
                        // Strategies block until every parallel branch has finished, so the
                        // stopwatch covers the entire run.
                        strategyAction.Invoke(configurations);
                        watch.Stop();
                        _logger.Log(LogLevel.Information, String.Format("Preload ended. Total time : {2}, HitCount : {3:N0}. strategy : '{0}', dataStoreConfiguration : '{1}'", strategy, dataStoreConfiguration, watch.Elapsed, _hitCount));
                    }
                    catch (Exception ex)
                    {
                        // Catches what escapes the strategy, such as an AggregateException from a
                        // Parallel call. The finally below still releases the lock.
                        _logger.Log(LogLevel.Error, "Errur during preload" + ex.ToString());
                    }
                }
                finally
                {
                    // Reached only after the lock was acquired, because the timeout path returns
                    // before this try block.
                    Monitor.Exit(_lock);
                }
            });
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Adds the culture to the route values, builds an absolute URL and sends the request.
        /// Every exception is logged here rather than rethrown. Because hitNumber is an out
        /// parameter passed by reference, the log shows the real hit number when the request itself
        /// failed, and -1 when the URL could not be built.
        /// </summary>
        private void HitAction(CookieContainer cookieContainer, DataStoreConfiguration configuration, string controller, string action, RouteValueDictionary routeValues = null, HttpMethod method = HttpMethod.GET)
        {
            string url = string.Empty;
            int hitNumber = -1;
            try
            {
                if (routeValues == null)
                {
                    routeValues = new RouteValueDictionary();
                }
                // Mutates the caller's dictionary. If it already holds a "culture" key, Add throws
                // ArgumentException, which the outer catch logs as a failed hit.
                routeValues.Add("culture", configuration.Culture.NetName);
                try
                {
                    url = GetUrl(controller, action, routeValues);
                }
                catch (Exception e)
                {
                    // Wraps the failure with the controller, action and route values so the log
                    // shows which URL could not be generated.
                    throw new Exception(string.Format("Error while getting url for {{controller : '{0}', action : '{1}', routeValues : '{2}'}}. Does the domain attribute of the preload section has been setted ?", controller, action, routeValues), e);
                }
                HitUrl(cookieContainer, url, configuration, out hitNumber, method);
            }
            catch (Exception e)
            {
                _logger.Log(LogLevel.Error, string.Format("Error while preloading hit #{3} '{1}' from configuration {0} - {2}", configuration, url, e.ToString(), hitNumber));
            }
        }


        /// <summary>
        /// The request has no body (ContentLength 0, even for POST). It shares the configuration's
        /// cookie container, so cookies set by earlier responses are sent with it. The verb string
        /// is the enum member's name.
        /// </summary>
        private void HitUrl(CookieContainer cookieContainer, string url, DataStoreConfiguration configuration, out int hitNumber, HttpMethod method = HttpMethod.GET)
        {
            Stopwatch sw = Stopwatch.StartNew();
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
            httpRequest.ContentLength = 0;
            httpRequest.CookieContainer = cookieContainer;
            httpRequest.Method = Enum.GetName(typeof(HttpMethod), method);
            _logger.Log(LogLevel.Verbose, String.Format("Starting preloading hit '{1}' from configuration {0}", configuration, url));
            // Incremented before sending, so the count and the numbering include hits that later
            // fail.
            hitNumber = Interlocked.Increment(ref _hitCount);
            try
            {
                // GetResponse throws WebException for error status codes. The response is disposed
                // without reading its body; only status and elapsed time are logged.
                using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse())
                {
                    sw.Stop();
                    _logger.Log(LogLevel.Verbose, String.Format("The hit #{4} '{1}' has been successfully loaded in {3:N0} ms. configuration : {0}, statusCode : {2}", configuration, url, httpResponse.StatusCode, sw.ElapsedMilliseconds, hitNumber));
                }
            }
            catch (WebException e) when (e.Response != null)
            {
                // The error response still holds its connection until it is closed.
                e.Response.Close();
                throw;
            }
        }

        /// <summary>
        /// UrlHelper needs HttpContext.Current, which is null on worker threads. The stored request
        /// context is installed only for this call and then removed again, also when the call throws,
        /// so a thread that already had a context keeps it.
        /// </summary>
        private string GetUrl(string controller, string action, RouteValueDictionary routeValues)
        {
            bool contextWasSet = false;
            if (HttpContext.Current != null)
            {
                contextWasSet = true;
            }
            else
            {
                HttpContext.Current = _contextInfo.HttpContext;
            }
            try
            {
                // Passing protocol and host makes UrlHelper return an absolute URL aimed at the
                // configured preload domain or the original request's host.
                return _urlHelper.Action(action, controller, routeValues, _contextInfo.Protocol, _contextInfo.Host);
            }
            finally
            {
                if (!contextWasSet)
                {
                    HttpContext.Current = null;
                }
            }
        }

        /// <summary>
        /// Three POSTs in a fixed order set culture, country and currency. Any cookies their
        /// responses set stay in the returned container and go with every later hit for this
        /// configuration. A failed POST is only logged, and the container is still returned.
        /// </summary>
        private CookieContainer InitializeContext(DataStoreConfiguration configuration)
        {
            CookieContainer cookieContainer = new CookieContainer();

            // Culture
            HitAction(cookieContainer, configuration, "Context", "SetCulture", new RouteValueDictionary(new { langId = configuration.Culture.LCID }), HttpMethod.POST);
            // Country
            HitAction(cookieContainer, configuration, "Context", "SetCountry", new RouteValueDictionary(new { countryID = configuration.Country.CountryId }), HttpMethod.POST);
            // Currency
            HitAction(cookieContainer, configuration, "Context", "SetCurrency", new RouteValueDictionary(new { currencyID = configuration.Currency.CurrencyId }), HttpMethod.POST);

            return cookieContainer;
        }

        /// <summary>
        /// Null returns every request element; true or false keeps only matching ones. Sorting on
        /// the bool descending puts LoadFirst elements first, and the stable sort keeps file order
        /// otherwise: elements A(first), B, C(first) with null give A, C, B. ToList materialises
        /// the result so callers can enumerate it repeatedly.
        /// </summary>
        private IEnumerable<RequestElement> GetStaticRequests(bool? loadFirst)
        {
            return _configuration.PreLoad
                .OfType<RequestElement>()
                .OrderByDescending(re => re.LoadFirst)
                .Where(re => !loadFirst.HasValue || re.LoadFirst == loadFirst.Value).ToList();
        }

        /// <summary>
        /// ParallelOptions accepts -1 as no limit and throws ArgumentOutOfRangeException for 0 or
        /// other negatives. A new instance is built for each Parallel call.
        /// </summary>
        private ParallelOptions GetParallelOptions()
        {
            return new ParallelOptions()
            {
                MaxDegreeOfParallelism = _configuration.PreLoad.MaxDegreeOfParallelism
            };
        }

        /// <summary>
        /// Each configuration gets its own cookie container, primed before the action runs, so
        /// parallel configurations never share cookies. Limits nest: with a limit of 4, up to 4
        /// configurations can each run up to 4 catalog actions, about 16 request chains at once.
        /// </summary>
        private void Parallelise(IEnumerable<DataStoreConfiguration> configurations, Action<CookieContainer, DataStoreConfiguration> action)
        {
            Parallel.ForEach(configurations, GetParallelOptions(), c =>
            {
                CookieContainer cookieContainer = InitializeContext(c);
                action.Invoke(cookieContainer, c);
            });
        }

        /// <summary>
        /// Each ParameterElement becomes a route value. A duplicate name makes Add throw here,
        /// outside HitAction's catch, so the exception leaves the parallel loop and ends in Start's
        /// error log.
        /// </summary>
        private void MakeStaticRequest(CookieContainer cookieContainer, DataStoreConfiguration configuration, RequestElement request)
        {
            RouteValueDictionary routeValuesDictionary = new RouteValueDictionary();
            foreach (ParameterElement routeValue in request)
            {
                routeValuesDictionary.Add(routeValue.Name, routeValue.Value);
            }
            HitAction(cookieContainer, configuration, request.Controller, request.Action, routeValuesDictionary, HttpMethod.GET);
        }

        private void MakeStaticRequests(CookieContainer cookieContainer, DataStoreConfiguration configuration, IEnumerable<RequestElement> requests)
        {
            foreach (RequestElement request in requests)
            {
                MakeStaticRequest(cookieContainer, configuration, request);
            }
        }

        private void MakeCategoryRequest(CookieContainer cookieContainer, DataStoreConfiguration configuration, ICatalogServiceClient catalogServiceClient, Catalog catalog, Category category)
        {
            // Hits the category page using the catalog code and category code as route values.
            HitAction(cookieContainer, configuration, "Catalog", "Category", new RouteValueDictionary(new { catalogCode = catalog.Code, categoryCode = category.Code }), HttpMethod.GET);
        }

        /// <summary>
        /// With full set, every online category except one whose code is "root" (any casing) is hit
        /// in every catalog. Otherwise only the first matching category found across catalogs is
        /// hit, and nothing is hit when none exists.
        /// </summary>
        private void MakeCategoryRequests(CookieContainer cookieContainer, DataStoreConfiguration configuration, ICatalogServiceClient catalogServiceClient, bool full)
        {
            IEnumerable<Catalog> catalogs;
            if (full)
            {
                catalogs = catalogServiceClient.Catalogs.Include(c => c.Categories).ToList();
                foreach (Catalog catalog in catalogs)
                {
                    // Compute "full" category list
                    foreach (Category category in catalog.Categories.Where(c => c.IsOnline && !"root".Equals(c.Code, StringComparison.OrdinalIgnoreCase)))
                    {
                        MakeCategoryRequest(cookieContainer, configuration, catalogServiceClient, catalog, category);
                    }
                }
            }
            else
            {
                var category = catalogServiceClient.Categories.Include(c => c.Catalog).Where(c => c.IsOnline && !"root".Equals(c.Code ,StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (category != null)
                {
                    MakeCategoryRequest(cookieContainer, configuration, catalogServiceClient, category.Catalog, category);
                }
            }
        }

        private void MakeAllRequests(CookieContainer cookieContainer, DataStoreConfiguration configuration)
        {
            HitAction(cookieContainer, configuration, "Catalog", "All", null, HttpMethod.GET);
        }

        /// <summary>
        /// The non-full case hits just the first brand, or nothing when there are none.
        /// </summary>
        private void MakeBrandRequests(CookieContainer cookieContainer, DataStoreConfiguration configuration, ICatalogServiceClient catalogServiceClient, bool full)
        {
            IEnumerable<Brand> brands = catalogServiceClient.Brands;

            if (!full)
            {
                brands = brands.Take(1);
            }
            foreach (Brand brand in brands)
            {
                HitAction(cookieContainer, configuration, "Catalog", "Brand", new RouteValueDictionary(new { brandCode = brand.Code }), HttpMethod.GET);
            }
        }

        /// <summary>
        /// Same shape as the brand requests: all catalogs when full, otherwise at most the first.
        /// </summary>
        private void MakeCatalogRequests(CookieContainer cookieContainer, DataStoreConfiguration configuration, ICatalogServiceClient catalogServiceClient, bool full)
        {
            IEnumerable<Catalog> catalogs = catalogServiceClient.Catalogs;
            if (!full)
            {
                catalogs = catalogs.Take(1);
            }
            foreach (Catalog catalog in catalogs)
            {
                HitAction(cookieContainer, configuration, "Catalog", "Catalog", new RouteValueDictionary(new { catalogCode = catalog.Code }), HttpMethod.GET);
            }
        }

        /// <summary>
        /// Full mode hits every online reference product. Minimal mode hits at most one bundle, one
        /// variant and one standard product, in that order, dropping missing kinds, so it makes
        /// between zero and three hits.
        /// </summary>
        private void MakeProductRequests(CookieContainer cookieContainer, DataStoreConfiguration configuration, ICatalogServiceClient catalogServiceClient, bool full)
        {
            IEnumerable<ReferenceProduct> references;
            if (full)
            {
                references = catalogServiceClient.Products.Include(p => p.Catalog).Where(p => p.IsOnline).OfType<ReferenceProduct>().ToList();
            }
            else
            {
                BundleProduct bundle = catalogServiceClient.Products.Include(c => c.Catalog).OfType<BundleProduct>().Where(p => p.IsOnline).FirstOrDefault();
                VariantProduct variant = catalogServiceClient.Products.Include(c => c.Catalog).OfType<VariantProduct>().Where(p => p.IsOnline).FirstOrDefault();
                StandardProduct standard = catalogServiceClient.Products.Include(c => c.Catalog).OfType<StandardProduct>().Where(p => p.IsOnline).FirstOrDefault();
                references = new ReferenceProduct[] { bundle, variant, standard }.Where(rp => rp != null);
            }

            foreach (ReferenceProduct reference in references)
            {
                HitAction(cookieContainer, configuration, "Catalog", "Product", new RouteValueDictionary(new { catalogCode = reference.Catalog.Code, sku = reference.SKU }), HttpMethod.GET);
            }
        }

        /// <summary>
        /// One catalog client per configuration is shared by five actions run in parallel, which
        /// also share the configuration's cookie container. Exceptions from the catalog queries
        /// come out of Parallel.Invoke as an AggregateException.
        /// </summary>
        private void MakeCatalogsRequests(CookieContainer cookieContainer, DataStoreConfiguration configuration, bool full)
        {
            ICatalogServiceClient catalogServiceClient = GetCatalogServiceClient(configuration);

            Action[] actions = new Action[]{ 
                new Action(() => MakeCategoryRequests(cookieContainer, configuration, catalogServiceClient, full)),
                new Action(() => MakeProductRequests(cookieContainer, configuration, catalogServiceClient, full)),
                new Action(() => MakeCatalogRequests(cookieContainer, configuration, catalogServiceClient, full)),
                new Action(() => MakeBrandRequests(cookieContainer, configuration, catalogServiceClient, full)),
                new Action(() => MakeAllRequests(cookieContainer, configuration)),
            };

            Parallel.Invoke(GetParallelOptions(), actions);
        }

        private ICatalogServiceClient GetCatalogServiceClient(DataStoreConfiguration configuration)
        {
            // The client is scoped by culture LCID, currency id and country id, so catalog queries
            // match the configuration being preloaded.
            return _webStoreContext.Value.GetCatalogClient(configuration.Culture.LCID, configuration.Currency.CurrencyId, configuration.Country.CountryId);
        }

        /// <summary>
        /// Matches "full" or "minimal" ignoring case, and throws NotSupportedException for any
        /// other value, including null.
        /// </summary>
        private Action<IEnumerable<DataStoreConfiguration>> GetStrategy(string strategy)
        {
            Action<IEnumerable<DataStoreConfiguration>> strategyAction = null;
            if ("full".Equals(strategy, StringComparison.OrdinalIgnoreCase))
            {
                strategyAction = FullStrategy;
            }
            else if ("minimal".Equals(strategy, StringComparison.OrdinalIgnoreCase))
            {
                strategyAction = MinimalStrategy;
            }
            else
            {
                throw new NotSupportedException(string.Format("Preload strategy : '{0}' is not supported", strategy));
            }
            return strategyAction;
        }

        /// <summary>
        /// "all" returns every configuration, ordered so that those with the default country come
        /// first, then those whose culture and currency match the country's own, then default
        /// culture and currency. "default" keeps the single best entry by default country, then
        /// currency, then culture, and gives an empty list when the store has none. "countries"
        /// keeps combinations with default culture and currency, or default country and currency.
        /// For example, a non-default culture with the default country and currency passes that
        /// filter.
        /// </summary>
        private IEnumerable<DataStoreConfiguration> GetConfigurations(string dataStoreConfiguration)
        {
            IEnumerable<DataStoreConfiguration> configurations;
            if ("all".Equals(dataStoreConfiguration, StringComparison.OrdinalIgnoreCase))
            {
                configurations = _defaultStoreContext.Value.Configurations
                    .OrderByDescending(c => c.Country.IsDefault)
                    .ThenByDescending(c => c.Culture.LCID == c.Country.CultureId)
                    .ThenByDescending(c => c.Culture.IsDefault)
                    .ThenByDescending(c => c.Currency.CurrencyId == c.Country.CurrencyId)
                    .ThenByDescending(c => c.Currency.IsDefault).ToArray();
            }
            else if ("default".Equals(dataStoreConfiguration, StringComparison.OrdinalIgnoreCase))
            {
                configurations = _defaultStoreContext.Value.Configurations
                    .OrderByDescending(c => c.Country.IsDefault)
                    .ThenByDescending(c => c.Currency.IsDefault)
                    .ThenByDescending(c => c.Culture.IsDefault)
                    .Take(1)
                    .ToArray();
            }
            else if ("countries".Equals(dataStoreConfiguration, StringComparison.OrdinalIgnoreCase))
            {
                configurations = _defaultStoreContext.Value.Configurations
                        .Where(c => (c.Culture.IsDefault && c.Currency.IsDefault) || (c.Country.IsDefault && c.Currency.IsDefault))
                        .OrderByDescending(c => c.Country.IsDefault)
                        .ThenByDescending(c => c.Culture.LCID == c.Country.CultureId)
                        .ThenByDescending(c => c.Culture.IsDefault)
                        .ThenByDescending(c => c.Currency.CurrencyId == c.Country.CurrencyId)
                        .ThenByDescending(c => c.Currency.IsDefault).ToArray();
            }
            else
            {
                throw new NotSupportedException(string.Format("Preload Configuration : '{0}' is not supported", dataStoreConfiguration));
            }
            return configurations.ToList();
        }

        /// <summary>
        /// Runs in two phases: every LoadFirst request for every configuration finishes before any
        /// other request starts, because Parallelise blocks. Each phase primes its own cookie
        /// containers, so 2 configurations cost 2×3 context POSTs per phase.
        /// </summary>
        private void FullStrategy(IEnumerable<DataStoreConfiguration> configurations)
        {
            var loadFirstRequests = GetStaticRequests(true);
            if (loadFirstRequests.Any())
            {
                Parallelise(configurations, (cc, c) => MakeStaticRequests(cc, c, loadFirstRequests));
            }

            Parallelise(configurations, (cc, c) =>
                {
                    // Evaluated inside each configuration's branch, so the request list is rebuilt
                    // once per configuration.
                    var otherRequests = GetStaticRequests(false);
                    MakeStaticRequests(cc, c, otherRequests);
                    MakeCatalogsRequests(cc, c, true);
                });
        }

        /// <summary>
        /// Runs in a single phase. LoadFirst requests still go first within each configuration
        /// because of the ordering, followed by one sample of each catalog page kind.
        /// </summary>
        private void MinimalStrategy(IEnumerable<DataStoreConfiguration> configurations)
        {
            Parallelise(configurations, (cc, c) => {
                var staticRequestsIEnumerable = GetStaticRequests(null);
                MakeStaticRequests(cc, c, staticRequestsIEnumerable);
                MakeCatalogsRequests(cc, c, false);
            });
        }


        /// <summary>
        /// Holds what URL generation needs off the request thread. Scheme and host are read once at
        /// construction, and the host is taken from PreLoad.Domain when that is set.
        /// </summary>
        private class HttpContextInfo
        {
            public string Host { get; private set; }
            public string Protocol { get; private set; }
            public HttpContext HttpContext { get; private set; }

            public HttpContextInfo(HttpContext context, YosemiteConfiguration configuration)
            {
                HttpContext = context;
                Protocol = context.Request.Url.Scheme;
                Host = String.IsNullOrEmpty(configuration.PreLoad.Domain) ? context.Request.Url.Host : configuration.PreLoad.Domain;
            }
        }

        /// <summary>
        /// Member names are sent as the HTTP verb, so each name must be the exact method string.
        /// </summary>
        private enum HttpMethod
        {
            GET = 0,
            POST = 1
        }
        #endregion
    }
}
