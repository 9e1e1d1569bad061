/* Stands in for the store server's query service: runs the queries of ServiceQueryable<T> in memory, over the
   objects of the entity sets, with the null tolerance of the service (NullTolerantRewriter). */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Melreza.WebStore.Client.Queries
{
    public class ServiceQueryProvider : IQueryProvider
    {
        private static readonly IQueryProvider Executor = Enumerable.Empty<object>().AsQueryable().Provider;

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression)
        {
            return new ServiceQueryable<TElement>(this, expression);
        }

        public IQueryable CreateQuery(Expression expression)
        {
            Type elementType = expression.Type.GetInterfaces().Concat(new[] { expression.Type })
                .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IQueryable<>)).GetGenericArguments()[0];
            return (IQueryable)Activator.CreateInstance(typeof(ServiceQueryable<>).MakeGenericType(elementType),
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { this, expression }, null);
        }

        public TResult Execute<TResult>(Expression expression)
        {
            return Executor.Execute<TResult>(new NullTolerantRewriter().Visit(expression));
        }

        public object Execute(Expression expression)
        {
            return Executor.Execute(new NullTolerantRewriter().Visit(expression));
        }
    }
}
