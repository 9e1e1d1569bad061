/*
 * Filters products by a name substring under the code "name". SetValue stores the text,
 * IsApplicable checks that it is not empty, GetCondition builds the match, and GetModel passes the
 * text back to the view.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters
{
    public class NameFilter : SpecificFilter
    {
        private string _name;

        public override string Code { get { return "name"; } }

        protected override object GetModel(IQueryable<ReferenceProduct> targetProducts)
        {
            return new NameFilterViewModel
            {
                Name = _name
            };
        }

        public override bool IsApplicable()
        {
            return !string.IsNullOrEmpty(_name);
        }

        public override void SetValue(object raw)
        {
            // Input that is not a string becomes null, so IsApplicable returns false.
            _name = raw as string;
        }

        public override Expression<Func<ReferenceProduct, bool>> GetCondition()
        {
            // Matches the product's own name, or the VariableProduct name when it is a
            // VariantProduct. The expression reads _name when it is evaluated.
            return rp => rp.Name.Contains(_name)
                         || (rp as VariantProduct).VariableProduct.Name.Contains(_name);
        }

        public NameFilter(Cache.ICacheManager cacheManager)
            : base(cacheManager)
        {
        }
    }
}
