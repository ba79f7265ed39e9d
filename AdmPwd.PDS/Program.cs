/*
 * Runs the service host only when not started interactively; otherwise it just exits.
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
