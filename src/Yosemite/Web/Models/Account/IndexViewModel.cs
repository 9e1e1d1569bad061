/*
 * Account page model holding a return URL and a HasOrder flag, which is false by default.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    public class IndexViewModel
    {
        #region Properties
        public string ReturnUrl { get; set; }
        public bool HasOrder { get; set; }
        #endregion Properties
    }
}
