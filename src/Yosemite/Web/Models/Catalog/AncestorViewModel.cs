/*
 * One ancestor entry, a display name with its URL, used in ancestor lists.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Catalog
{
	public class AncestorViewModel
	{
		public string Url { get; set; }
		public string Name { get; set; }
	}
}
