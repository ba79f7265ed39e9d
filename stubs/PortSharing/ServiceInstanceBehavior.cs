// Stand-in for Net.TCP port sharing, which Mono lacks (two ServiceHosts on one port fail with
// "Address already in use"): the ServiceHost of one service also carries another service's
// endpoint on its port, and that endpoint's calls go to one object of the other service type.
// Wired from the app config as a service behaviour (SharedPortElement, see the README).
using System;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace AdmPwd.Stubs.PortSharing
{
    /// <summary>
    /// Hands the calls of the endpoint it is added to to one object of the given service type, as
    /// that type's InstanceContextMode.Single asks.
    /// </summary>
    public class ServiceInstanceBehavior : IEndpointBehavior, IInstanceProvider
    {
        private readonly Type serviceType;
        private object instance;

        public ServiceInstanceBehavior(Type serviceType)
        {
            this.serviceType = serviceType;
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.DispatchRuntime.InstanceProvider = this;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }

        public void Validate(ServiceEndpoint endpoint) { }

        public object GetInstance(InstanceContext instanceContext, Message message)
        {
            lock (this)
            {
                return instance ?? (instance = Activator.CreateInstance(serviceType));
            }
        }

        public object GetInstance(InstanceContext instanceContext)
        {
            return GetInstance(instanceContext, null);
        }

        public void ReleaseInstance(InstanceContext instanceContext, object instance) { }
    }

    /// <summary>
    /// Adds the endpoint of another service (contract and service type) to the host, at an address
    /// relative to the host's first endpoint and with that endpoint's binding. WCF's config loader
    /// takes only contracts the host's own service implements, and the host builds its
    /// dispatchers after validating the description, so the endpoint is added there.
    /// </summary>
    public class SharedPortBehavior : IServiceBehavior
    {
        private readonly Type serviceType, contractType;
        private readonly string address;

        public SharedPortBehavior(Type serviceType, Type contractType, string address)
        {
            this.serviceType = serviceType;
            this.contractType = contractType;
            this.address = address;
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            var first = serviceDescription.Endpoints.First();
            var endpoint = new ServiceEndpoint(ContractDescription.GetContract(contractType, serviceType), first.Binding,
                new EndpointAddress(new Uri(first.Address.Uri, address)));
            endpoint.Behaviors.Add(new ServiceInstanceBehavior(serviceType));
            serviceDescription.Endpoints.Add(endpoint);
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            System.Collections.ObjectModel.Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters) { }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase) { }
    }

    /// <summary>
    /// App config element for SharedPortBehavior:
    /// &lt;sharedPort service="Namespace.Type, Assembly" contract="Namespace.IContract, Assembly" address="Name" /&gt;.
    /// </summary>
    public class SharedPortElement : BehaviorExtensionElement
    {
        [ConfigurationProperty("service", IsRequired = true)]
        public string Service
        {
            get { return (string)this["service"]; }
            set { this["service"] = value; }
        }

        [ConfigurationProperty("contract", IsRequired = true)]
        public string Contract
        {
            get { return (string)this["contract"]; }
            set { this["contract"] = value; }
        }

        [ConfigurationProperty("address", IsRequired = true)]
        public string Address
        {
            get { return (string)this["address"]; }
            set { this["address"] = value; }
        }

        public override Type BehaviorType
        {
            get { return typeof(SharedPortBehavior); }
        }

        protected override object CreateBehavior()
        {
            return new SharedPortBehavior(Type.GetType(Service, true), Type.GetType(Contract, true), Address);
        }
    }
}
