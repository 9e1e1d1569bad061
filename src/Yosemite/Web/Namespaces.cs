// Namespaces that files of the project import but that hold no type (yet); they must exist for those usings.
namespace Melreza.WebStore.Yosemite.Web.Controllers.Common { }
namespace Melreza.WebStore.Yosemite.Web.Models.Base { }
namespace Melreza.WebStore.Yosemite.Web.Runtime.Exceptions { }
namespace Melreza.WebStore.Yosemite.Web.Interfaces { }
// A namespace of the store server's contracts that Account and BasePayment controllers import: an empty namespace of
// the stand-in's assembly is not seen from this one.
namespace Melreza.WebStore.Services.Contract.Exceptions { }
