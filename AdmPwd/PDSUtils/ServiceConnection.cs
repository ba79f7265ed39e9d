/*
 * Keeps one shared list of PDS endpoints and hands out WCF clients over a single NetTcp binding
 * with Windows transport security. The list comes from the configured host list, or from
 * autodiscovery when that list is empty. The Client getter walks the list in order and returns the
 * first endpoint that opens. Endpoints that fail are marked not alive, and if none opens, the list
 * is rediscovered before an exception is thrown.
 */
using System;
using System.Security.Principal;
using System.Net.Security;
using System.ServiceModel;
using AdmPwd.PDSUtils.PdsProxy;
using AdmPwd.PDSUtils.PdsManagementProxy;
using System.Collections.Generic;
using System.Linq;
using AdmPwd.Types;

namespace AdmPwd.PDSUtils
{
	/// <summary>
	/// Class encapsulates WCF service connection
	/// Supports autodiscovery and config-based discovery
	/// Singleton
	/// </summary>
	class ServiceConnection
	{
    //instance
    protected static ServiceConnection _instance = null;
    public static ServiceConnection Instance
    {
      get
      {
        if( _instance == null)
        {
          _instance = new ServiceConnection();
        }
        return _instance;
      }
    }
    //GetManagementClient
    public PdsManagementClient GetManagementClient(PdsEndpoint endpoint)
    {
      // Unlike Client, this neither checks isAlive nor opens the channel before returning it.
      var cAddress = string.Format("net.tcp://{0}:{1}/PdsManagement", endpoint.Host, endpoint.Port);
      var endpointAddress =
          _cfg.UseSharedSPN ?
          new EndpointAddress(new Uri(cAddress), EndpointIdentity.CreateSpnIdentity(_cfg.SharedSPN)) :
          new EndpointAddress(cAddress);

      return new PdsManagementClient(_binding, endpointAddress);
    }

    //client
    public AdmPwdPdsClient Client
    {
      get
      {
        //creates new client

        AdmPwdPdsClient cl = null;

        if (_endpoints.Count > 0 )
        {
          //try to find alive endpoint
          foreach(var e in _endpoints)
          {
            // Endpoints marked dead by earlier failures are skipped, and stay skipped for as long
            // as that endpoint object remains in the list.
            if( e.isAlive )
            {
              var cAddress = string.Format("net.tcp://{0}:{1}/AdmPwdService", e.Host, e.Port);
              var endpointAddress = _cfg.UseSharedSPN ?
                new EndpointAddress(new Uri(cAddress), EndpointIdentity.CreateSpnIdentity(_cfg.SharedSPN)) :
                new EndpointAddress(cAddress);

              cl = new AdmPwdPdsClient(_binding, endpointAddress);

              try
              {
                // With OpenTimeout set to 10 seconds, each unreachable endpoint can add up to that
                // much delay before the next one is tried.
                cl.Open();
                  break;
              }
              catch (Exception)
              {
                e.isAlive = false;
                cl = null;
              }
            }
          }
        } 
        else //no pds in config and no pds autodiscovered
        {
          throw new AutodiscoverException(
            "No PDS config found in registry, and no SRV record found in AD");
        }

        // Rediscovery runs before throwing so the next access works from a fresh list, but this
        // call still fails.
        if( cl == null )
        {
            //try to re-discover PDS list, may be PDS was changed                
            ReDiscover();
            throw new AutodiscoverException(
                "None of discovered services seems to be reachable");              
        }

        return cl;
      }
    }

    //constructor
    public ServiceConnection()
    {
      // Field initializers have already created _cfg and the endpoint list, so discovery can run
      // before the binding is configured.
      ReDiscover();

      _binding.OpenTimeout = new TimeSpan(0, 0, 10);  //10 sec
        
      _binding.Security.Mode = SecurityMode.Transport;
      _binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Windows;
      _binding.Security.Transport.ProtectionLevel = ProtectionLevel.EncryptAndSign;
    }

    protected void ReDiscover()
    {
      if (_cfg.PDSList  == null || _cfg.PDSList.Count() == 0)
      {
        Autodiscover();
      }
      else
      {
         DiscoverFromConfig();
      }
    }

    //autodiscover
    protected void Autodiscover()
    {
      _endpoints = AutodiscoverClient.GetAutodiscoverData(false);
    }

    //config discover
    protected void DiscoverFromConfig()
    {
      // Config entries get priorities in list order: the first host 100, the second 101, and so
      // on; weight and TTL are fixed for every entry.
      ushort priority = 100;
      _endpoints.Clear();

      foreach (var h in _cfg.PDSList)
      {
        var cfgName = h;
        ushort cfgPort = 61184;
        var cfgPrio = priority++;
        ushort cfgWeight = 100;
        uint cfgTTL = 1200;

        // "host:5000" gives host and port 5000; parts after a second colon are ignored, and an
        // empty or unparsable port keeps the default 61184.
        if (cfgName.Contains(':'))
        {
          var parts = cfgName.Split(':');

          cfgName = parts[0];

          if (!ushort.TryParse(parts[1], out cfgPort)) cfgPort = 61184;
        }

        _endpoints.Add(new PdsEndpoint(cfgName, cfgPort, cfgPrio, cfgWeight, cfgTTL));
      }
    }

    protected List<PdsEndpoint> _endpoints = new List<PdsEndpoint>();

    //proxy 
    private NetTcpBinding _binding = new NetTcpBinding();

    protected Config _cfg = new Config();

    /// <summary>
    /// Returns the live list, not a copy, so the caller sees isAlive changes and, after config
    /// rediscovery, the refilled entries; autodiscovery assigns a new list, so a reference held
    /// from before goes stale.
    /// </summary>
    public List<PdsEndpoint> GetPDS()
    {
      return _endpoints;
    }
  }
}
