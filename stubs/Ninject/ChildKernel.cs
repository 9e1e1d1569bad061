/* Stand-in for Ninject.Extensions.ChildKernel (not served): a kernel with its own bindings that falls back to its
   parent for every service it does not bind itself. */
using System.Collections.Generic;
using Ninject.Activation;
using Ninject.Modules;
using Ninject.Syntax;

namespace Ninject.Extensions.ChildKernel
{
    public class ChildKernel : StandardKernel
    {
        private readonly IResolutionRoot _parent;

        public ChildKernel(IResolutionRoot parent, params INinjectModule[] modules)
            : base(modules)
        {
            _parent = parent;
        }

        public override bool CanResolve(IRequest request)
        {
            return base.CanResolve(request, true) || _parent.CanResolve(ToParent(request));
        }

        public override IEnumerable<object> Resolve(IRequest request)
        {
            // The child's own (explicit) bindings win; anything else, implicit self-bindings included, comes from the parent.
            return base.CanResolve(request, true) ? base.Resolve(request) : _parent.Resolve(ToParent(request));
        }

        private IRequest ToParent(IRequest request)
        {
            return _parent.CreateRequest(request.Service, request.Constraint, request.Parameters, request.IsOptional, request.IsUnique);
        }
    }
}
