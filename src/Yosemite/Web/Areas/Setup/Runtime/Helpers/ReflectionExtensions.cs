using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Helpers
{
    public static class ReflectionExtensions
    {
        /// <summary>
        /// The property that the expression reads, found on the given type.
        /// </summary>
        public static PropertyInfo GetProperty<TObject, TProperty>(this Type type, Expression<Func<TObject, TProperty>> expression)
        {
            return type.GetProperty(((MemberExpression)expression.Body).Member.Name);
        }
    }
}
