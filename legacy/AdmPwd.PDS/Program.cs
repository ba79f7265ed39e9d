/*
 * Runs the service host only when not launched interactively; an interactive launch does nothing.
 */
using System;
using System.ServiceProcess;

namespace AdmPwd.PDS
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            if (!Environment.UserInteractive)
            {
                ServiceBase.Run(new ServiceBase[] { new ServiceContainer() });
            }
        }
    }
}
