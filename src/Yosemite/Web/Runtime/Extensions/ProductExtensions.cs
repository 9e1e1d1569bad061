using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Extensions
{
    public static class ProductExtensions
    {
        /// <summary>
        /// The product to show for a catalog entry: a variable product's default variant, else the product itself.
        /// </summary>
        public static ReferenceProduct GetReferenceProduct(this BaseProduct product)
        {
            var variableProduct = product as VariableProduct;
            return variableProduct != null ? variableProduct.DefaultVariantProduct : product as ReferenceProduct;
        }

        /// <summary>
        /// The product that holds the names and descriptions: a variant's variable product, else the product itself.
        /// </summary>
        public static BaseProduct GetBaseProduct(this ReferenceProduct product)
        {
            var variantProduct = product as VariantProduct;
            return variantProduct != null && variantProduct.VariableProduct != null ? (BaseProduct)variantProduct.VariableProduct : product;
        }

        public static File GetImage(this ReferenceProduct product)
        {
            return GetFiles(product, Configuration.ProductImageAttributeCode).FirstOrDefault();
        }

        public static IEnumerable<File> GetImages(this ReferenceProduct product)
        {
            return GetFiles(product, Configuration.ProductImagesAttributeCode);
        }

        private static YosemiteConfiguration Configuration
        {
            get { return System.Web.Mvc.DependencyResolver.Current.GetService<YosemiteConfiguration>(); }
        }

        /// <summary>
        /// Files of the product's attribute values of the given attribute code; a variant without any falls back on its variable product.
        /// </summary>
        private static IEnumerable<File> GetFiles(ReferenceProduct product, string attributeCode)
        {
            if (product == null)
                return Enumerable.Empty<File>();
            var files = GetFiles((BaseProduct)product, attributeCode);
            var variantProduct = product as VariantProduct;
            if (!files.Any() && variantProduct != null && variantProduct.VariableProduct != null)
                files = GetFiles(variantProduct.VariableProduct, attributeCode);
            return files;
        }

        private static List<File> GetFiles(BaseProduct product, string attributeCode)
        {
            return (product.AttributeValues ?? Enumerable.Empty<AttributeValue>())
                .Where(av => av.Attribute != null && av.Attribute.Code == attributeCode && av.Files != null)
                .SelectMany(av => av.Files).ToList();
        }
    }
}
