/*
 * Navigation menu data: a list of root categories, each heading a tree of child categories, plus a
 * flag saying whether catalogs exist. Root categories are the same category type with one attached
 * product summary that holds image and price view models. Every collection getter returns an empty
 * sequence instead of null, so a view can walk the tree recursively without null checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Models.Shared
{
    public class MenuViewModel
    {
        private IEnumerable<RootCategoryViewModel> _rootCategories;

        /// <summary>
        /// Set independently of RootCategories; it is not derived from the list.
        /// </summary>
        public bool HasCatalogs { get; set; }

        /// <summary>
        /// An unset read stores and returns Enumerable.Empty via the setter.
        /// </summary>
        public IEnumerable<RootCategoryViewModel> RootCategories
        {
            get
            {
                if (this._rootCategories == null)
                {
                    RootCategories = Enumerable.Empty<RootCategoryViewModel>();
                }

                return this._rootCategories;
            }

            set
            {
                this._rootCategories = value;
            }
        }

        public class CategoryViewModel
        {
            private IEnumerable<CategoryViewModel> _childCategories;

            public string Code { get; set; }

            public string Name { get; set; }

            public Guid CategoryId { get; set; }

            public string CatalogCode
            {
                get;
                set;
            }

            /// <summary>
            /// Leaf categories report an empty list, which is what ends a recursive walk over the
            /// tree.
            /// </summary>
            public IEnumerable<CategoryViewModel> ChildCategories
            {
                get
                {
                    if (this._childCategories == null)
                    {
                        ChildCategories = Enumerable.Empty<CategoryViewModel>();
                    }

                    return this._childCategories;
                }

                set
                {
                    this._childCategories = value;
                }
            }
        }

        public class RootCategoryViewModel : CategoryViewModel
        {
            public class ProductViewModel
            {
                public string SKU { get; set; }

                public string Name { get; set; }

                public string BrandCode { get; set; }

                public ImageViewModel Image { get; set; }

                public PriceViewModel Price { get; set; }
            }

            public ProductViewModel Product { get; set; }
        }
    }
}
