using System;
using System.Linq;
using System.ServiceModel;
using AdmPwd.Utils;

namespace AdmPwd.PDS
{
    /// <summary>
    /// AdmPwd.PDS WCF contract specification
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.lanvetec.com/services/AdmPwdPDS")]
    public interface IAdmPwdPds
    {
        /// <summary>
        /// Retrieves password of a computer's local admin or of a managed domain account
        /// </summary>
        /// <param name="rq">Request</param>
        /// <returns>Password attribute value</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetPasswordResponse GetPassword(GetPasswordRequest rq);

        /// <summary>
        /// Resets password of a computer's local admin or of a managed domain account
        /// </summary>
        /// <param name="rq">Request</param>
        /// <returns>DN of the object whose password was reset</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        ResetPasswordResponse ResetPassword(ResetPasswordRequest rq);

        /// <summary>
        /// Retrieves password
        /// </summary>
        /// <param name="rq">Request</param>
        /// <returns>Password attribute value</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetAdminPasswordResponse GetAdminPassword(GetAdminPasswordRequest rq);

        /// <summary>
        /// Resets password
        /// </summary>
        /// <param name="rq">Request</param>
        /// <returns>
        /// Orchestrates password update and it's propagation to clients per AD requests - only updated DC where service resides.
        /// Expects password change request, which will be signed as machine account.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        ResetAdminPasswordResponse ResetAdminPassword(ResetAdminPasswordRequest rq);

        /// <summary>
        /// Generates key pair and writes in AD or returns newly generated public key
        /// </summary>
        /// <param name="rq">Request</param>
        /// <returns>Public key, which has been generated/returned (no matter if write in AD has succeeded)</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GenerateKeyPairResponse GenerateKeyPair(GenerateKeyPairRequest rq);

        /// <summary>
        /// Validates that client has correct rights to update client AD objects (password expiration timestamp, public key)
        /// </summary>
        /// <returns>Are rights valid?</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IsPDSAdminResponse IsPDSAdmin();

        /// <summary>
        /// Retrieves single public key record
        /// </summary>
        /// <param name="rq">Request</param>
        /// <returns>Public key(s) collection related to single machine</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetPublicKeyResponse GetPublicKey(GetPublicKeyRequest rq);

        /// <summary>
        /// Retrieves set of public keys from AD
        /// </summary>
        /// <param name="rq">Request</param>
        /// <returns>Public key(s) collection</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetPublicKeysResponse GetPublicKeys(GetPublicKeysRequest rq);

        /// <summary>
        /// Retrieves supported key sizes
        /// </summary>
        /// <returns>Collection of supported key sizes (2048, ...)</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetSupportedKeySizesResponse GetSupportedKeySizes();

        /// <summary>
        /// Retrieves key admins role name
        /// </summary>
        /// <returns>Role Name</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetKeyAdminsRoleNameResponse GetKeyAdminsRoleName();

        /// <summary>
        /// Retrieves user permissions
        /// </summary>
        /// <param name="rq">Request</param>
        /// <returns>Permissions</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetUserPermissionsResponse GetUserPermissions(GetUserPermissionsRequest rq);

        /// <summary>
        /// Retrieves environment status and license specifics
        /// </summary>
        /// <param name="rq">Request</param>
        /// <returns>Environment readiness and license information</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetEnvironmentStatusResponse GetEnvironmentStatus(GetEnvironmentStatusRequest rq);

        /// <summary>
        /// Retrieves password of a managed domain account
        /// </summary>
        /// <param name="rq">Request</param>
        /// <returns>Password attribute value</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetManagedAccountPasswordResponse GetManagedAccountPassword(GetManagedAccountPasswordRequest rq);

        /// <summary>
        /// Resets password of a managed domain account
        /// </summary>
        /// <param name="rq">Request</param>
        /// <returns>DN of the account</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        ResetManagedAccountPasswordResponse ResetManagedAccountPassword(ResetManagedAccountPasswordRequest rq);

        /// <summary>
        /// Retrieves names of supported forests
        /// </summary>
        /// <returns>Forest names, without credentials</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetSupportedForestNameResponse GetSupportedForestNames();

        /// <summary>
        /// Retrieves supported forests, with credentials when asked
        /// </summary>
        /// <param name="rq">Request</param>
        /// <returns>Supported forests</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        GetSupportedForestsResponse GetSupportedForests(GetSupportedForestsRequest rq);

        /// <summary>
        /// Adds or updates a supported forest
        /// </summary>
        /// <param name="rq">Request</param>
        /// <returns>Forest as stored</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        UpsertSupportedForestResponse UpsertSupportedForest(UpsertSupportedForestRequest rq);
    }
}
