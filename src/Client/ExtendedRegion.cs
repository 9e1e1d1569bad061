/*
 * Subclass of Region with no added members or overrides.
 */
namespace Melreza.WebStore.Client
{
	public class ExtendedRegion : Region
	{
	}
}
