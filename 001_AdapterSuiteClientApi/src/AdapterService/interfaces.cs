using System;
using System.ServiceModel;
using System.Transactions;

namespace AdapterSuite.ClientApi.AdapterService
{
        [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
        [ServiceContract(ConfigurationName="AdapterService.IAdapterAdminService")]
        public interface IAdapterAdminService
        {
            
            [OperationContract(Action="http://tempuri.org/IAdapterAdminService/BackupDatabase", ReplyAction="http://tempuri.org/IAdapterAdminService/BackupDatabaseResponse")]
            string BackupDatabase(string filename, bool overWrite);
            
            [OperationContract(Action="http://tempuri.org/IAdapterAdminService/RestoreDatabase", ReplyAction="http://tempuri.org/IAdapterAdminService/RestoreDatabaseResponse")]
            bool RestoreDatabase(string filename);
            
            [OperationContract(Action="http://tempuri.org/IAdapterAdminService/ExportAuditTrail", ReplyAction="http://tempuri.org/IAdapterAdminService/ExportAuditTrailResponse")]
            void ExportAuditTrail(string filepath);
            
            [OperationContract(Action="http://tempuri.org/IAdapterAdminService/CleardownAuditTrail", ReplyAction="http://tempuri.org/IAdapterAdminService/CleardownAuditTrailResponse")]
            void CleardownAuditTrail();
        }

        [ServiceContract(ConfigurationName="AdapterService.IAdapterService", CallbackContract=typeof(IAdapterServiceCallback), SessionMode=SessionMode.Required)]
        [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
        public interface IAdapterService
        {

            [OperationContract(Action="http://tempuri.org/IAdapterService/SendRequest", ReplyAction="http://tempuri.org/IAdapterService/SendRequestResponse")]
            void SendRequest(string request);

            [TransactionFlow(TransactionFlowOption.Mandatory)]
            [OperationContract(Action="http://tempuri.org/IAdapterService/GetResponse", ReplyAction="http://tempuri.org/IAdapterService/GetResponseResponse")]
            ResponseDto GetResponse();

            [OperationContract(Action="http://tempuri.org/IAdapterService/Subscribe", ReplyAction="http://tempuri.org/IAdapterService/SubscribeResponse")]
            void Subscribe();

            [OperationContract(Action="http://tempuri.org/IAdapterService/GetConnectedClients", ReplyAction="http://tempuri.org/IAdapterService/GetConnectedClientsResponse")]
            int GetConnectedClients();
        }


        [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
        public interface IAdapterServiceCallback
        {
            
            [OperationContract(IsOneWay=true, Action="http://tempuri.org/IAdapterService/Responded")]
            void Responded();
            
            [OperationContract(IsOneWay=true, Action="http://tempuri.org/IAdapterService/Outstanding")]
            void Outstanding();
            
            [OperationContract(Action="http://tempuri.org/IAdapterService/get_Id", ReplyAction="http://tempuri.org/IAdapterService/get_IdResponse")]
            System.Guid get_Id();
        }

        [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
        public interface IAdapterServiceChannel : IAdapterService, IClientChannel
        {
        }

        [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
        public interface IAdapterAdminServiceChannel : IAdapterAdminService, IClientChannel
        {
        }
}
