namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services
{
    /// <summary>
    /// State of the store configuration, polled by the Start page as JSON.
    /// </summary>
    public class ConfigurationProgress
    {
        public bool Complete { get; set; }

        /// <summary>
        /// From 0 to 100.
        /// </summary>
        public double Progress { get; set; }

        public string Message { get; set; }

        public bool Error { get; set; }
    }
}
