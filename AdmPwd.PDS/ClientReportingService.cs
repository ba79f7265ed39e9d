/*
 * Receives status reports that clients send through a WCF contract and writes each one as a client
 * activity event. The event is chosen by the report's severity and includes the sender's network
 * address.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace AdmPwd.PDS
{
  [ServiceContract(Namespace = "http://schemas.lanvetec.com/services/AdmPwdPDS")]
  internal interface IClientReportingService
  {
    [OperationContract]
    void ReceiveClientReport(ClientReport rq);
  }

  internal class ClientReportingService : IClientReportingService
  {
    public void ReceiveClientReport(ClientReport rq)
    {
      try
      {
        // The address comes from the remote endpoint property of the current operation, so it is
        // the address this service sees, not a value the client supplies.
        RemoteEndpointMessageProperty clientEndpoint = (RemoteEndpointMessageProperty)OperationContext.Current.IncomingMessageProperties[RemoteEndpointMessageProperty.Name];
        string Address = clientEndpoint.Address;

        // A severity outside the three known values writes no event.
        switch (rq.Severity)
        {
          case OperationSeverity.Success:
            Logging.CLIENT_ACTIVITY_PUBLISHER.EventWrite_CLIENT_ACTIVITY_SUCCESS(rq.Name, Address, rq.Operation, rq.StatusCode);
            break;
          case OperationSeverity.Warning:
            Logging.CLIENT_ACTIVITY_PUBLISHER.EventWrite_CLIENT_ACTIVITY_WARN(rq.Name, Address, rq.Operation, rq.StatusCode);
            break;
          case OperationSeverity.Error:
            Logging.CLIENT_ACTIVITY_PUBLISHER.EventWrite_CLIENT_ACTIVITY_ERR(rq.Name, Address, rq.Operation, rq.StatusCode);
            break;
        }
      }
      catch (Exception) { }
    }
  }
}
