/*
 * Carries one flag, HasReinsuranceBlock, for the basket index view.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Basket
{
	public class IndexViewModel
	{
		public bool HasReinsuranceBlock { get; set; }
	}
}
