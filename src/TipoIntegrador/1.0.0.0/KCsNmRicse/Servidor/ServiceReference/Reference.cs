/*
 * Declares the WCF service contract that KNmRicse reaches through its proxy channel, one operation
 * for each MIDAS app-server call and each business call. Each operation's Action and ReplyAction
 * strings must match the service exactly or the messages will not be dispatched.
 * SessionMode.Required means the binding must carry a session, so each new channel built by
 * Set_Appserver starts a separate session.
 */
namespace KNmRicseBD.ServiceReference {
    using System;
    
    
    /// <summary>
    /// The contract namespace and configuration name must match the service definition and the
    /// client endpoint configuration that the channel is built from.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKNmRicseWCF", SessionMode=global::System.ServiceModel.SessionMode.Required)]
    public interface IKNmRicseWCF {
        
        /// <summary>
        /// ServiceKnownType(object[]) lets parameters typed as object carry object arrays through
        /// serialization; without it such values cannot be serialized.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRicseWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmRicseWCF/AS_ApplyUpdatesResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        /// <summary>
        /// Params is an object[] here rather than object, which is why the wrapper converts scalar
        /// or DBNull values into an array before calling.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRicseWCF/AS_GetRecords", ReplyAction="http://kactus/IKNmRicseWCF/AS_GetRecordsResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRicseWCF/AS_DataRequest", ReplyAction="http://kactus/IKNmRicseWCF/AS_DataRequestResponse")]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        /// <summary>
        /// Carries no known-type attribute, unlike most operations in this contract.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRicseWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKNmRicseWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRicseWCF/AS_GetParams", ReplyAction="http://kactus/IKNmRicseWCF/AS_GetParamsResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRicseWCF/AS_RowRequest", ReplyAction="http://kactus/IKNmRicseWCF/AS_RowRequestResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRicseWCF/AS_Execute", ReplyAction="http://kactus/IKNmRicseWCF/AS_ExecuteResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        /// <summary>
        /// Returns an integer status with the result array and error text sent back as out values
        /// in the same reply.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRicseWCF/ProgramLogin", ReplyAction="http://kactus/IKNmRicseWCF/ProgramLoginResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRicseWCF/Generic", ReplyAction="http://kactus/IKNmRicseWCF/GenericResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        /// <summary>
        /// Returns the service's DateTime directly without any known-type declaration.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRicseWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKNmRicseWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRicseWCF/ActualizarSalidas", ReplyAction="http://kactus/IKNmRicseWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRicseWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKNmRicseWCF/BuscarPathProgramaArregloResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRicseWCF/GenerarRMT", ReplyAction="http://kactus/IKNmRicseWCF/GenerarRMTResponse")]
        int GenerarRMT(object[] pDataIN);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRicseWCF/AsignaEmpresa", ReplyAction="http://kactus/IKNmRicseWCF/AsignaEmpresaResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        /// <summary>
        /// Besides the integer result, returns a result array and error text as out values in the
        /// reply.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmRicseWCF/EjecutarSQL", ReplyAction="http://kactus/IKNmRicseWCF/EjecutarSQLResponse")]
        [global::System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
