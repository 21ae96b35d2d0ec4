// Stand-in for System.ServiceModel.Configuration.ConfigurationChannelFactory<T> and
// ConfigurationDuplexChannelFactory<T>, which Mono's System.ServiceModel does not hold. Compiled
// into AdapterSuite.ClientApi only when not building on Windows. Each takes the named client
// endpoint and its binding configuration from the Configuration it is given and hands them to
// ChannelFactory<T> / DuplexChannelFactory<T>. Mono's OnOpened leaves a new ambient transaction on
// the calling thread, which Windows does not: both put the caller's own back.
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace System.ServiceModel.Configuration
{
    public class ConfigurationChannelFactory<TChannel> : ChannelFactory<TChannel>
    {
        public ConfigurationChannelFactory(string endpointConfigurationName, System.Configuration.Configuration configuration, EndpointAddress remoteAddress)
            : this(new ConfiguredEndpoint(endpointConfigurationName, configuration, remoteAddress))
        {
        }

        private ConfigurationChannelFactory(ConfiguredEndpoint endpoint) : base(endpoint.Binding, endpoint.Address)
        {
        }

        protected override void OnOpened() => ConfiguredEndpoint.KeepCallersTransaction(base.OnOpened);
    }

    public class ConfigurationDuplexChannelFactory<TChannel> : DuplexChannelFactory<TChannel>
    {
        public ConfigurationDuplexChannelFactory(object callbackObject, string endpointConfigurationName, EndpointAddress remoteAddress, System.Configuration.Configuration configuration)
            : this(callbackObject, new ConfiguredEndpoint(endpointConfigurationName, configuration, remoteAddress))
        {
        }

        private ConfigurationDuplexChannelFactory(object callbackObject, ConfiguredEndpoint endpoint) : base(callbackObject, endpoint.Binding, endpoint.Address)
        {
        }

        protected override void OnOpened() => ConfiguredEndpoint.KeepCallersTransaction(base.OnOpened);
    }

    internal class ConfiguredEndpoint
    {
        public ConfiguredEndpoint(string endpointConfigurationName, System.Configuration.Configuration configuration, EndpointAddress remoteAddress)
        {
            var serviceModel = ServiceModelSectionGroup.GetSectionGroup(configuration);
            var endpoint = serviceModel.Client.Endpoints.Cast<ChannelEndpointElement>().FirstOrDefault(x => x.Name == endpointConfigurationName);
            if (endpoint == null)
                throw new InvalidOperationException(string.Format("No client endpoint named '{0}' is configured.", endpointConfigurationName));

            var bindings = serviceModel.Bindings[endpoint.Binding];
            Binding = (Binding)Activator.CreateInstance(bindings.BindingType);
            foreach (var configured in bindings.ConfiguredBindings.Where(x => x.Name == endpoint.BindingConfiguration))
                configured.ApplyConfiguration(Binding);
            Address = remoteAddress ?? new EndpointAddress(endpoint.Address);
        }

        public Binding Binding { get; }
        public EndpointAddress Address { get; }

        public static void KeepCallersTransaction(Action open)
        {
            var current = System.Transactions.Transaction.Current;
            open();
            System.Transactions.Transaction.Current = current;
        }
    }
}
