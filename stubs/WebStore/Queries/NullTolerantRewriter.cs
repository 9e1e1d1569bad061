/* Stands in for the store server's query service: like the service, a query here reads a member of a null object
   as null (or the member type's default) and a null collection as empty, where LINQ to objects would throw. */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Melreza.WebStore.Client.Queries
{
    internal class NullTolerantRewriter : ExpressionVisitor
    {
        /// <summary>
        /// An entity set becomes its objects; a query built on a query is inlined.
        /// </summary>
        protected override Expression VisitConstant(ConstantExpression node)
        {
            var queryable = node.Value as IServiceQueryable;
            if (queryable == null)
                return node;
            return queryable.Source != null
                ? Expression.Constant(queryable.Source, typeof(IQueryable<>).MakeGenericType(queryable.Source.ElementType))
                : Visit(((IQueryable)queryable).Expression);
        }

        protected override Expression VisitMember(MemberExpression node)
        {
            var instance = Visit(node.Expression);
            return Guard(instance, node.Update(instance), node.Type);
        }

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            var instance = Visit(node.Object);
            var arguments = node.Arguments.Select(Visit);
            if (node.Method.DeclaringType == typeof(Enumerable) || node.Method.DeclaringType == typeof(Queryable))
                arguments = arguments.Select(EmptyIfNull);
            return Guard(instance, node.Update(instance, arguments.ToList()), node.Type);
        }

        /// <summary>
        /// instance == null ? default : access, for an instance that may be null.
        /// </summary>
        private static Expression Guard(Expression instance, Expression access, Type type)
        {
            if (instance == null || (instance.Type.IsValueType && Nullable.GetUnderlyingType(instance.Type) == null)
                || (instance is ConstantExpression && ((ConstantExpression)instance).Value != null))
                return access;
            var isNull = instance.Type.IsValueType
                ? Expression.Equal(instance, Expression.Constant(null, instance.Type))
                : Expression.ReferenceEqual(instance, Expression.Constant(null, instance.Type));
            return Expression.Condition(isNull, Expression.Default(type), access);
        }

        /// <summary>
        /// sequence ?? empty, for a sequence argument of a query operator that may be null (not another operator's
        /// result).
        /// </summary>
        private static Expression EmptyIfNull(Expression argument)
        {
            var call = argument as MethodCallExpression;
            if (!argument.Type.IsGenericType || argument is ConstantExpression
                || (call != null && (call.Method.DeclaringType == typeof(Enumerable) || call.Method.DeclaringType == typeof(Queryable))))
                return argument;
            var definition = argument.Type.GetGenericTypeDefinition();
            if (definition != typeof(IEnumerable<>) && definition != typeof(IQueryable<>))
                return argument;
            var empty = Array.CreateInstance(argument.Type.GetGenericArguments()[0], 0);
            return Expression.Coalesce(argument, Expression.Constant(definition == typeof(IQueryable<>) ? (object)empty.AsQueryable() : empty, argument.Type));
        }
    }
}
