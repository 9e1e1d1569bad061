// Stands in for System.ServiceModel.Configuration.ConfigurationChannelFactory<TChannel> of .NET's System.ServiceModel,
// which Mono lacks: a channel factory for a client endpoint named in a given Configuration object rather than in the
// application's own config. Compiled into the web project, where it wins over the reference assembly's class (CS0436).
// Mono's channels do not understand the task-based operations of a contract (XAsync returning Task<T> beside X), so
// the channel it creates answers those by calling X on a pool thread.
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

namespace System.ServiceModel.Configuration
{
    public sealed class ConfigurationChannelFactory<TChannel> : ChannelFactory<TChannel>
    {
        public ConfigurationChannelFactory(string endpointConfigurationName, System.Configuration.Configuration configuration, EndpointAddress remoteAddress)
            : this(ServiceModelSectionGroup.GetSectionGroup(configuration), endpointConfigurationName, remoteAddress)
        {
        }

        private ConfigurationChannelFactory(ServiceModelSectionGroup serviceModel, string endpointConfigurationName, EndpointAddress remoteAddress)
            : this(serviceModel, serviceModel.Client.Endpoints.Cast<ChannelEndpointElement>().Single(e => e.Name == endpointConfigurationName), remoteAddress)
        {
        }

        private ConfigurationChannelFactory(ServiceModelSectionGroup serviceModel, ChannelEndpointElement endpoint, EndpointAddress remoteAddress)
            : base(CreateBinding(serviceModel.Bindings, endpoint), remoteAddress ?? new EndpointAddress(endpoint.Address))
        {
        }

        public override TChannel CreateChannel(EndpointAddress address, Uri via)
        {
            return (TChannel)new TaskOperationsProxy(base.CreateChannel(address, via)).GetTransparentProxy();
        }

        /// <summary>
        /// Creates the endpoint's binding and applies its named binding configuration, if any.
        /// </summary>
        private static Binding CreateBinding(BindingsSection bindings, ChannelEndpointElement endpoint)
        {
            BindingCollectionElement collection = bindings.BindingCollections.Single(b => b.BindingName == endpoint.Binding);
            var binding = (Binding)Activator.CreateInstance(collection.BindingType);
            IBindingConfigurationElement configuration = collection.ConfiguredBindings.SingleOrDefault(b => b.Name == endpoint.BindingConfiguration);
            if (configuration != null)
            {
                configuration.ApplyConfiguration(binding);
            }

            return binding;
        }

        /// <summary>
        /// Passes every call to the channel, but a call of XAsync returning Task&lt;T&gt; to X run on a pool thread.
        /// </summary>
        private class TaskOperationsProxy : RealProxy
        {
            private readonly TChannel _channel;

            public TaskOperationsProxy(TChannel channel) : base(typeof(TChannel))
            {
                _channel = channel;
            }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var method = (MethodInfo)call.MethodBase;
                try
                {
                    MethodInfo synchronous = method.Name.EndsWith("Async") && method.ReturnType.IsGenericType && method.ReturnType.GetGenericTypeDefinition() == typeof(Task<>)
                        ? typeof(TChannel).GetMethod(method.Name.Substring(0, method.Name.Length - 5), method.GetParameters().Select(p => p.ParameterType).ToArray())
                        : null;
                    object result = synchronous == null
                        ? method.Invoke(_channel, call.Args)
                        : typeof(TaskOperationsProxy).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(synchronous.ReturnType).Invoke(null, new object[] { synchronous, _channel, call.Args });
                    return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException e)
                {
                    return new ReturnMessage(e.InnerException, call);
                }
            }

            private static Task<T> Run<T>(MethodInfo method, TChannel channel, object[] args)
            {
                return Task.Run(() =>
                {
                    try
                    {
                        return (T)method.Invoke(channel, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw e.InnerException;
                    }
                });
            }
        }
    }
}
