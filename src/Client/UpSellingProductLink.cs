/*
 * Subclass of ProductLink with no extra members; only its type distinguishes it.
 */
namespace Melreza.WebStore.Client
{
	public class UpSellingProductLink : ProductLink
	{
	}
}
