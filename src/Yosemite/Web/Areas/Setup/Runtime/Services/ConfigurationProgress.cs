namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services
{
    /// <summary>
    /// Progress of the store configuration, polled by the setup wizard (as JSON).
    /// </summary>
    public class ConfigurationProgress
    {
        public double Progress { get; set; }
        public string Message { get; set; }
        public bool Complete { get; set; }
        public bool Error { get; set; }
    }
}
