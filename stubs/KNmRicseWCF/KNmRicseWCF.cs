// Sustituto del servidor de aplicaciones KNmRicseWCF de Kactus: tablas en memoria en lugar de su base de datos.
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Description;
using KactusDiscovery;
using KNmRicseBD.ServiceReference;

namespace Kactus
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KNmRicseWCF : IKNmRicseWCF
    {
        public static TextWriter Salida = Console.Out;
        static Dictionary<string, List<object>> tablas = new Dictionary<string, List<object>>();
        static Dictionary<string, object> parametros = new Dictionary<string, object>();
        static string g_usuario;
        static string g_clave;

        static void Main(string[] args)
        {
            ServiceHost host = Abrir(args[0], args[1], args[2]);
            Salida.WriteLine("KNmRicseWCF escuchando en " + host.Description.Endpoints[0].Address + " (Enter para terminar)");
            Console.ReadLine();
            host.Close();
        }

        public static ServiceHost Abrir(string puerto, string usuario, string clave)
        {
            g_usuario = usuario;
            g_clave = clave;
            ServiceHost host = new ServiceHost(typeof(KNmRicseWCF));
            ServiceEndpoint punto = host.AddServiceEndpoint(typeof(IKNmRicseWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + puerto + "/KNmRicseWCF");
            ServiceWrapper<IKNmRicseWCF>.AgregarTiposConocidos(punto.Contract);
            host.Open();
            return host;
        }

        static void Escribir(string operacion, params object[] argumentos)
        {
            Salida.WriteLine(operacion + "(" + string.Join(", ", Array.ConvertAll(argumentos, Texto)) + ")");
        }

        static string Texto(object valor)
        {
            object[] arreglo = valor as object[];
            if (arreglo == null)
            {
                return Convert.ToString(valor);
            }
            return "{" + string.Join(", ", Array.ConvertAll(arreglo, Texto)) + "}";
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Escribir("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            lock (tablas)
            {
                if (!tablas.ContainsKey(ProviderName))
                {
                    tablas[ProviderName] = new List<object>();
                }
                tablas[ProviderName].AddRange((object[])Delta);
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Escribir("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            lock (tablas)
            {
                if (!tablas.ContainsKey(ProviderName))
                {
                    throw new FaultException("El proveedor " + ProviderName + " no existe");
                }
                List<object> filas = tablas[ProviderName];
                object[] res = filas.GetRange(0, Count == -1 ? filas.Count : Math.Min(Count, filas.Count)).ToArray();
                parametros[ProviderName] = Params;
                RecsOut = res.Length;
                return res;
            }
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Escribir("AS_DataRequest", ProviderName, Data);
            return Data;
        }

        public object AS_GetProviderNames()
        {
            Escribir("AS_GetProviderNames");
            lock (tablas)
            {
                return string.Join(",", tablas.Keys);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Escribir("AS_GetParams", ProviderName, OwnerData);
            lock (tablas)
            {
                object res;
                return parametros.TryGetValue(ProviderName, out res) ? res : new object[0];
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Escribir("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Escribir("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            lock (tablas)
            {
                parametros[ProviderName] = Params;
            }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Escribir("ProgramLogin", (object)pDataIN);
            pDataOUT = null;
            if (pDataIN.Length < 2 || !Equals(pDataIN[0], g_usuario) || !Equals(pDataIN[1], g_clave))
            {
                pStError = "Usuario o clave no válidos";
                return 1;
            }
            pDataOUT = new object[] { g_usuario };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Escribir("Generic", (object)pDataIN);
            pDataOUT = pDataIN;
            return 0;
        }

        public DateTime BuscarFechaServidor()
        {
            Escribir("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Escribir("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Escribir("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Escribir("GenerarRMT", (object)pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Escribir("AsignaEmpresa", (object)pDataIN);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Escribir("EjecutarSQL", (object)pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }
}
