// Stand-in for the WCF caller (System.ServiceModel.OperationContext.Current.ServiceSecurityContext
// .WindowsIdentity): Mono's ServiceSecurityContext.WindowsIdentity throws NotImplementedException
// and its net.tcp carries no caller. The signed-in account is ADMPWD_CALLER, read on every call.
// In namespace AdmPwd.PDS this type comes before the using-imported framework one, so the service
// code stays as it is; IncomingMessageProperties passes through to the framework's context.
using System;
using System.ServiceModel.Channels;

namespace AdmPwd.PDS
{
    public class OperationContext
    {
        public static OperationContext Current
        {
            get { return new OperationContext(); }
        }

        public SecurityContext ServiceSecurityContext
        {
            get { return new SecurityContext(); }
        }

        public MessageProperties IncomingMessageProperties
        {
            get { return System.ServiceModel.OperationContext.Current.IncomingMessageProperties; }
        }

        public class SecurityContext
        {
            public WindowsIdentity WindowsIdentity
            {
                get { return new WindowsIdentity(Environment.GetEnvironmentVariable("ADMPWD_CALLER")); }
            }
        }
    }
}
