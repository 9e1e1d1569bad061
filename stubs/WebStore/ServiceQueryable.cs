/* Stands in for the store server's client library: ServiceQueryable<T>, an entity set of the catalog service and
   the queries built on it. The server's work is done in memory by Queries/ServiceQueryProvider over the sample
   catalog's objects (Services.Contract.Data.Catalog.CatalogData). */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Melreza.WebStore.Client.Queries;

namespace Melreza.WebStore.Client
{
    public class ServiceQueryable<T> : IOrderedQueryable<T>, IServiceQueryable
    {
        private readonly IEnumerable<T> _source;

        /// <summary>
        /// An entity set: a query that answers the given objects.
        /// </summary>
        public ServiceQueryable(IEnumerable<T> source)
        {
            _source = source;
            Provider = new ServiceQueryProvider();
            Expression = System.Linq.Expressions.Expression.Constant(this);
        }

        internal ServiceQueryable(ServiceQueryProvider provider, Expression expression)
        {
            Provider = provider;
            Expression = expression;
        }

        public Type ElementType { get { return typeof(T); } }

        public Expression Expression { get; private set; }

        public IQueryProvider Provider { get; private set; }

        IQueryable IServiceQueryable.Source { get { return _source == null ? null : _source.AsQueryable(); } }

        /// <summary>
        /// Asks for a navigation path to be loaded with the results. The objects here come with every path already
        /// loaded, so this only keeps the query.
        /// </summary>
        public ServiceQueryable<T> Include<TProperty>(Expression<Func<T, TProperty>> path)
        {
            return this;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return (_source ?? Provider.Execute<IEnumerable<T>>(Expression)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace Melreza.WebStore.Client.Queries
{
    /// <summary>
    /// Gives the objects of an entity set (null for a query built on one).
    /// </summary>
    internal interface IServiceQueryable
    {
        IQueryable Source { get; }
    }
}
