using Melreza.WebStore.Client;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    public partial class CatalogManager : ICatalogManager
    {
        IEnumerable<Catalog> FindCatalogs()
        {
            var query = this._catalogServiceClient.Catalogs.Include(cata => cata.Files).Include(cata => cata.Categories.Select(cate => cate.Files)).
                            Include(cata => cata.Categories.Select(cate => cate.ParentCategoryHierarchies));
            query = this.IncludeMetadata(query, cata => (cata as ExtendedCatalog).Metadatas);
            query = this.IncludeMetadata(query, cata => cata.Categories.Select(cate => (cate as ExtendedCategory).Metadatas));

            return query.Where(c => (!c.StartDate.HasValue || c.StartDate.HasValue && DateTimeOffset.Now >= c.StartDate.Value) && (!c.EndDate.HasValue || c.EndDate.HasValue && DateTimeOffset.Now <= c.EndDate.Value)).ToArray();
        }
    }
}
