/*
 * Product list model extended with the catalog's name, code and list-level SEO data.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Catalog
{
	public class CatalogViewModel : ProductListViewModel
	{
		public string Name { get; set; }
		public string CatalogCode { get; set; }
		public ProductListSEOViewModel CategorySEO { get; set; }
	}
}
