/*
 * A ReferenceProduct kind that adds no members of its own.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Melreza.WebStore.Client
{
	public class StandardProduct : ReferenceProduct
	{
	}
}
