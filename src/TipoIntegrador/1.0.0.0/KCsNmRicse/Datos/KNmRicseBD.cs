/*
 * Exposes a COM-visible data object whose MIDAS app-server calls and business calls are all
 * forwarded to a sessionful WCF service through the channel held in com. Callers must first call
 * Set_Appserver to build the channel, then ProgramLogin, which returns the login result and stores
 * its input for later reuse. When a call fails with a CommunicationException (and, for some
 * methods, a TimeoutException), InicializaServer replays both steps from the stored values on a
 * new channel and the call is tried once more. Other failures reach the COM caller as
 * COMException, and Dispose closes or aborts the current channel.
 */
using System;
using System.Runtime.InteropServices;
using KactusDiscovery;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using KNmRicseBD.ServiceReference;
using Midas;


namespace KNmRicseBD
{
    /// <summary>
    /// The fixed Guid is the COM interface identity, so changing it or the member order breaks COM
    /// clients already bound to it.
    /// </summary>
    [Guid("83DCFD48-2527-4808-B069-A6FE20FD6614")]
    [ComVisible(true)]
    public interface IKNmRicse
    {
        void Set_Appserver(string valueA, string valueB);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out  string pStError);
    }

    /// <summary>
    /// AutoDual exposes the class members to late- and early-bound COM clients as well as the
    /// explicit interfaces; ProgId is the name COM clients create it by.
    /// </summary>
    [Guid("D28DB1FE-B25B-4F94-88AA-6509637654F4")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KNmRicseBD.KNmRicse")]
    public class KNmRicse : IKNmRicse, IAppServer, IDisposable
    {
        #region Atributos

        /// <summary>
        /// Proxy channel to the WCF service, created only by Set_Appserver; every remote call goes
        /// through it, so any method called before Set_Appserver dereferences null.
        /// </summary>
        IKNmRicseWCF com;
        /// <summary>
        /// Session-inactivity text asking the user to log in again; several handlers append it
        /// after the exception type name instead of the exception's own message.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        #endregion

        #region Constructor
        public KNmRicse()
        {
        }
        
        /// <summary>
        /// Rebuilds the connection by replaying the last Set_Appserver values and the last
        /// ProgramLogin input on a new channel. A login result of 1 is treated as failure and its
        /// error text becomes a COMException; the result 0 that ProgramLogin returns after its own
        /// communication failure lets execution go on to the retry.
        /// </summary>
        void InicializaServer()
        {
            this.Set_Appserver(g_valueA, g_valueB);
            if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
            
        }

        #endregion

        public void Set_Appserver(string valueA, string valueB)
        {
            g_valueA = valueA;
            g_valueB = valueB;
            com = new ServiceWrapper<IKNmRicseWCF>(valueA, valueB).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }
        #region Metodos del AppServer MIDAS

        /// <summary>
        /// Last login input and outputs plus the two Set_Appserver arguments, kept only so
        /// InicializaServer can reproduce the session after the channel drops.
        /// </summary>
        object g_data_in;
        object g_data_out;
        string g_Txterror;
        string g_valueA;
        string g_valueB;

        /// <summary>
        /// FaultException derives from CommunicationException, so its handler must stay first or
        /// service faults would trigger a reconnect instead of being reported.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object res = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is returned as DBNull.Value so the COM caller receives an empty
                // variant rather than a null reference.
                if (res == null) { return DBNull.Value; }
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                // The retry runs inside the catch block, so any exception it throws leaves the
                // method unwrapped instead of reaching the later handlers.
                object res = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (res == null) { return DBNull.Value; }
                return res;

            }
            catch (TimeoutException)
            {
                InicializaServer();
                object res = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (res == null) { return DBNull.Value; }
                return res;

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Adapts the COM variant arguments to the WCF signature, which needs a non-null command
        /// text and an object[] parameter list.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
            {
                CommandText = "";
            }
            // DBNull becomes "" and is then wrapped below, so a DBNull parameter reaches the
            // service as the one-element array [""].
            if (Params is System.DBNull)
            {
                Params = "";
            }
            object[] v;
            // A non-array value is wrapped as a single element: Params = 5 is sent as [5].
            if (Params is object[] && !(Params is System.DBNull))
            {
                v = (object[])Params;
            }
            else
            {
                v = new object[1];
                v[0] = Params;
            }
            try
            {
                object res = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref v, ref OwnerData);
                // The caller's Params always comes back as ""; any changes the service makes to v
                // are not copied back.
                Params = "";
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object res = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref v, ref OwnerData);
                Params = "";
                return res;

            }
            catch (TimeoutException)
            {
                InicializaServer();
                object res = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref v, ref OwnerData);
                Params = "";
                return res;

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Data must be object[] or DBNull; any other value makes the cast fail before the try
        /// block, so that exception is not turned into a COMException.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {

            object[] v;
            if (!(Data is DBNull))
            {
                v = (object[])Data;
            }
            else
            {
                v = new object[1];
                v[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, v); ;

            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, v);

            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        public object AS_GetProviderNames()
        {
            try { return com.AS_GetProviderNames(); }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();

            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);

            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Has no reconnect path at all; communication failures and timeouts both go straight back
        /// to the caller as COMException.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        
        }
                
        /// <summary>
        /// Stores the input before calling the service so InicializaServer can repeat this login
        /// later; the input must be an object[] because the cast fails otherwise.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in; object[] v = (object[])p_data_in; object[] v_out;
                int res = com.ProgramLogin(v, out v_out, out p_txtError);
                p_data_out = v_out;
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Communication problems are returned rather than thrown: result 0, the boxed
                // integer 0 as output and the exception text as the error.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// A DBNull input is sent as [""]; any other input must be object[], and that cast runs
        /// outside the try block.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] v;
            if (pDataIN is System.DBNull)
            {
                v = new object[1];
                v[0] = "";
            }
            else
            {
                v = (object[])pDataIN;
            }
            try
            {
                object[] v_out;
                int res = com.Generic(v, out v_out);
                pDataOUT = v_out;
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }    

        /// <summary>
        /// Returns the date reported by the service; failures get the type name, two spaces and
        /// either the inactivity text or the original message.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// The program list must be an object[]; the service's result array is handed back to the
        /// caller through pDataOUT.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] programas = (object[])pArrPrograma; object[] v;
                com.BuscarPathProgramaArreglo(programas, pStParams, pStTipUsua, pStCodUsua, out v);
                pDataOUT = v;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Passes the input array through and returns the service's integer result unchanged.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] v = (object[])pDataIN;
                int res = com.GenerarRMT(v);
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] v = (object[])pDataIN;
                com.AsignaEmpresa(v);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Like AS_ApplyUpdates, reconnects and retries once on both communication failures and
        /// timeouts, recasting the input inside each handler.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] v = (object[])pDataIN; object[] v_out;
                int res = com.EjecutarSQL(v, out v_out, out pStError); pDataOUT = v_out;
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object[] v = (object[])pDataIN; object[] v_out;
                int res = com.EjecutarSQL(v, out v_out, out pStError); pDataOUT = v_out;
                return res;

            }
            catch (TimeoutException)
            {
                InicializaServer();
                object[] v = (object[])pDataIN; object[] v_out;
                int res = com.EjecutarSQL(v, out v_out, out pStError); pDataOUT = v_out;
                return res;

            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// A faulted WCF channel throws if closed, so it is aborted instead; only the channel
        /// currently in com is released.
        /// </summary>
        public void Dispose()
        {
            //WCF
            if (com != null)
            {
                IClientChannel canal = (IClientChannel)com;
                if (canal.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    canal.Abort();
                }
                else
                {
                    canal.Close();
                }
            }
        }   

        #endregion
    }
}
