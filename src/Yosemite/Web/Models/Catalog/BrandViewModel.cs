/*
 * Product list model extended with a brand code and SEO data.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Catalog
{
	public class BrandViewModel : ProductListViewModel
	{
		public string Code { get; set; }
		public ProductListSEOViewModel CategorySEO { get; set; }
	}
}
