// Stand-in for System.Management.Automation (PowerShell), which Mono does not have. Only the members
// the AdmPwd cmdlets use are here; the host admpwd-ps (Host/) binds their parameters, runs them
// through Invoke and receives what they write through Output.
using System.Net;
using System.Runtime.CompilerServices;
using System.Security;

[assembly: InternalsVisibleTo("admpwd-ps")]

namespace System.Management.Automation
{
    public static class VerbsCommon
    {
        public const string Add = "Add";
        public const string Get = "Get";
        public const string Remove = "Remove";
        public const string Set = "Set";
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CmdletAttribute : Attribute
    {
        public CmdletAttribute(string verbName, string nounName)
        {
            VerbName = verbName;
            NounName = nounName;
        }

        public string VerbName { get; }
        public string NounName { get; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class ParameterAttribute : Attribute
    {
        public bool Mandatory { get; set; }
        public int Position { get; set; } = int.MinValue;
        public bool ValueFromPipeline { get; set; }
        public string ParameterSetName { get; set; } = "__AllParameterSets";
    }

    public abstract class Cmdlet
    {
        internal Action<object> Output;

        protected virtual void BeginProcessing() { }
        protected virtual void ProcessRecord() { }
        protected virtual void EndProcessing() { }

        public void WriteObject(object sendToPipeline)
        {
            Output(sendToPipeline);
        }

        internal void Invoke()
        {
            // Each stage runs exactly once, in this order. There is no pipeline input here, so
            // ValueFromPipeline is never acted on, whereas PowerShell calls ProcessRecord once for
            // each piped input object.
            BeginProcessing();
            ProcessRecord();
            EndProcessing();
        }
    }

    public abstract class PSCmdlet : Cmdlet
    {
        public string ParameterSetName { get; internal set; }
    }

    public struct SwitchParameter
    {
        public SwitchParameter(bool isPresent)
        {
            IsPresent = isPresent;
        }

        public bool IsPresent { get; }

        public static implicit operator bool(SwitchParameter value)
        {
            return value.IsPresent;
        }
    }

    public sealed class PSCredential
    {
        public PSCredential(string userName, SecureString password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; }
        public SecureString Password { get; }

        /// <summary>"DOMAIN\user" gives Domain and UserName apart; any other name is the user name with an empty domain.</summary>
        public NetworkCredential GetNetworkCredential()
        {
            int i = UserName.IndexOf('\\');
            return i < 0 ? new NetworkCredential(UserName, Password, string.Empty)
                         : new NetworkCredential(UserName.Substring(i + 1), Password, UserName.Substring(0, i));
        }
    }
}
