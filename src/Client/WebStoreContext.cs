/*
 * Concrete store context whose three constructors forward their arguments unchanged to
 * WebStoreContextBase.
 */
namespace Melreza.WebStore.Client
{
    public class WebStoreContext : WebStoreContextBase
    {
        public WebStoreContext() : base() { }

        public WebStoreContext(WebStoreContextSettings settings) : base (settings) { }

        public WebStoreContext(WebStoreContextSettings settings, IServiceClientFactory serviceClientFactory) : base(settings, serviceClientFactory) { }

    }
}
