/*
 * Filters reference products by catalog code and builds the model for a catalog drop-down.
 * SetValue stores the chosen code, IsApplicable says whether one was chosen, and GetCondition
 * turns that code into a predicate over products. GetModel lists only catalogs that at least one
 * target product belongs to, sorted by name and obtained through GetOrAdd. It offers a choice only
 * when two or more such catalogs exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters {
  public class CatalogFilter : SpecificFilter {
    private string _catalog;
    readonly ICatalogServiceClient _catalogServiceClient;

    public override string Code {
      get {
        return "catalog";
      }
    }

    protected override object GetModel(IQueryable<ReferenceProduct> targetProducts) {
      // ToList turns the query into a list, so GetOrAdd is given a list rather than a deferred
      // query against the catalog service.
      IEnumerable<Catalog> cat = this.GetOrAdd<IEnumerable<Catalog>>(() => (from c in _catalogServiceClient.Catalogs
                                                      where targetProducts.Any(tp => tp.Catalog == c)
                                                      orderby c.Name
                                                      select c).ToList(), "Catalogs");

      // With one catalog or none there is nothing to choose, so no model (null) is returned.
      if (cat.Count() > 1) {
        List<SelectListItem> catalogs = cat.Select(c => new SelectListItem {
                                                                             Value = c.Code,
                                                                             Text = string.IsNullOrEmpty(c.Name) ? c.Code : c.Name
                                                                           }).ToList();
        // The blank item at index 0 is the unselected entry; its empty code leaves IsApplicable
        // false.
        catalogs.Insert(0, new SelectListItem());
        return new CatalogFilterViewModel {
                                            Catalogs = catalogs,
                                            Catalog = _catalog
                                          };
      }

      return null;
    }

    public CatalogFilter(ICacheManager cacheManager,
                         ICatalogServiceClient catalogServiceClient) :
      base(cacheManager) {
      _catalogServiceClient = catalogServiceClient;
    }

    public override bool IsApplicable() {
      return !string.IsNullOrEmpty(_catalog);
    }

    public override void SetValue(object raw) {
      // A raw value that is not a string becomes null, which IsApplicable treats as no selection.
      _catalog = raw as string;
    }

    public override Expression<Func<ReferenceProduct, bool>> GetCondition() {
      // The lambda captures the field, not a copy, so _catalog is read when the expression is
      // evaluated.
      return rp => rp.Catalog.Code == _catalog;
    }
  }
}
