/*
 * xUnit tests that start the in-memory server on a free loopback port for each test and drive it
 * through a KNmRicse client. They check login results, storing and reading records, parameter
 * round trips and the server's call log. They also check that server faults reach the client as
 * COMException, that the client reconnects after the host restarts, and that calls fail after
 * Dispose. xUnit makes a new instance per test, so the constructor opens a host and Dispose tears
 * it down. The server's tables are static, though, so data written by one test stays visible to
 * later tests.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Kactus;
using Xunit;

namespace KNmRicseBD.Tests
{
    public class KNmRicseTests : IDisposable
    {
        string puerto;
        ServiceHost host;
        /// <summary>
        /// Collects the server's call log, so tests can look for calls that return nothing.
        /// </summary>
        StringWriter lineas = new StringWriter();
        KNmRicse kactus = new KNmRicse();
        /// <summary>
        /// Both are passed by ref, so a call may replace them and later calls in the same test see
        /// the new value.
        /// </summary>
        object dueno = null;
        object parametros = DBNull.Value;
        object salida;
        string error;
        int registros;

        public KNmRicseTests()
        {
            // Port 0 lets the system pick a free port. The listener is stopped at once so the host
            // can bind that port number.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            puerto = ((IPEndPoint)libre.LocalEndpoint).Port.ToString();
            libre.Stop();
            // The log writer is a static field on the server class, so each test points it at its
            // own StringWriter.
            KNmRicseWCF.Salida = lineas;
            // ProgramLogin accepts only this user and password until Reabrir restarts the host
            // with another one.
            host = KNmRicseWCF.Abrir(puerto, "admin", "secreto");
            kactus.Set_Appserver("localhost", puerto);
        }

        public void Dispose()
        {
            kactus.Dispose();
            // Abort ends the host without waiting for open sessions to close.
            host.Abort();
        }

        void Reabrir(string clave)
        {
            // The same port is reused, so the client's address stays valid while its server
            // session is lost.
            host.Close();
            host = KNmRicseWCF.Abrir(puerto, "admin", clave);
        }

        [Fact]
        public void ProgramLogin_devuelve_los_datos_o_el_error_del_servidor()
        {
            Assert.Equal(0, kactus.ProgramLogin(new object[] { "admin", "secreto" }, out salida, out error));
            Assert.Equal(new object[] { "admin" }, salida);
            // A wrong password gives 1 together with the server's message in error.
            Assert.Equal(1, kactus.ProgramLogin(new object[] { "admin", "mala" }, out salida, out error));
            Assert.Equal("Usuario o clave no válidos", error);
        }

        [Fact]
        public void AS_ApplyUpdates_guarda_y_AS_GetRecords_lee_los_registros()
        {
            int errores;
            dueno = "dueño";
            // The server returns null, but the client call gives DBNull.Value. The owner data is
            // not replaced.
            Assert.Equal(DBNull.Value, kactus.AS_ApplyUpdates("Empleados", new object[] { "Ana", "Luis" }, -1, out errores, ref dueno));
            Assert.Equal(0, errores);
            Assert.Equal("dueño", dueno);
            // A count of -1 reads every row, and a null CommandText is accepted. Afterwards
            // parametros holds an empty string instead of DBNull.Value.
            Assert.Equal(new object[] { "Ana", "Luis" }, kactus.AS_GetRecords("Empleados", -1, out registros, 0, null, ref parametros, ref dueno));
            Assert.Equal(2, registros);
            Assert.Equal("", parametros);
            // With a count of 1, only the first of the two stored rows comes back.
            Assert.Equal(new object[] { "Ana" }, kactus.AS_GetRecords("Empleados", 1, out registros, 0, "", ref parametros, ref dueno));
            // This uses Contains rather than Equal because the tables are static, so providers
            // stored by other tests may be listed too.
            Assert.Contains("Empleados", (string)kactus.AS_GetProviderNames());
        }

        [Fact]
        public void AS_Execute_guarda_los_parametros_y_las_peticiones_vuelven()
        {
            parametros = new object[] { "p1", 2 };
            kactus.AS_Execute("Cargos", "update", ref parametros, ref dueno);
            // AS_GetParams returns the parameters that AS_Execute stored for the same provider.
            Assert.Equal(new object[] { "p1", 2 }, kactus.AS_GetParams("Cargos", ref dueno));
            Assert.Equal("fila", kactus.AS_RowRequest("Cargos", "fila", 0, ref dueno));
            // DBNull.Value sent as Data comes back as a one-element array holding an empty string.
            Assert.Equal(new object[] { "" }, kactus.AS_DataRequest("Cargos", DBNull.Value));
        }

        [Fact]
        public void Las_llamadas_de_Kactus_llegan_al_servidor()
        {
            Assert.Equal(0, kactus.Generic(DBNull.Value, out salida));
            Assert.Equal(new object[] { "" }, salida);
            // Client and server run on the same clock here, so a one-minute margin either way is
            // enough.
            Assert.InRange(kactus.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            kactus.BuscarPathProgramaArreglo(new object[] { "KNm001" }, "", "A", "admin", out salida);
            Assert.Equal(new object[] { "KNm001" }, salida);
            Assert.Equal(2, kactus.GenerarRMT(new object[] { "a", "b" }));
            Assert.Equal(0, kactus.EjecutarSQL(new object[] { "select 1" }, out salida, out error));
            Assert.Equal(new object[] { "select 1" }, salida);
            kactus.ActualizarSalidas("KNm001");
            kactus.AsignaEmpresa(new object[] { "Empresa1" });
            // Both calls return nothing, so the log is the only evidence they reached the server.
            // Arrays are logged inside braces.
            Assert.Contains("ActualizarSalidas(KNm001)", lineas.ToString());
            Assert.Contains("AsignaEmpresa({Empresa1})", lineas.ToString());
        }

        [Fact]
        public void Un_error_del_servidor_llega_como_COMException()
        {
            // The fault thrown for an unknown provider reaches the caller as a COMException that
            // carries the server's message.
            COMException ex = Assert.Throws<COMException>(() => kactus.AS_GetRecords("Inexistente", -1, out registros, 0, "", ref parametros, ref dueno));
            Assert.Contains("El proveedor Inexistente no existe", ex.Message);
        }

        [Fact]
        public void Al_perder_la_sesion_se_conecta_de_nuevo()
        {
            int errores;
            // These credentials are what the client reuses after each restart. When the host is
            // reopened with password otra, the next call fails with the login message.
            kactus.ProgramLogin(new object[] { "admin", "secreto" }, out salida, out error);
            kactus.AS_ApplyUpdates("Sesion", new object[] { "Ana" }, -1, out errores, ref dueno);
            Reabrir("secreto");
            // The row survives the restart because the server's tables are static, and only the
            // session is lost.
            Assert.Equal(new object[] { "Ana" }, kactus.AS_GetRecords("Sesion", -1, out registros, 0, "", ref parametros, ref dueno));
            Reabrir("secreto");
            Assert.Equal(0, kactus.EjecutarSQL(new object[] { "select 1" }, out salida, out error));
            Reabrir("otra");
            Assert.Contains("Usuario o clave no válidos", Assert.Throws<COMException>(() => kactus.AS_GetRecords("Sesion", -1, out registros, 0, "", ref parametros, ref dueno)).Message);
            Reabrir("secreto");
            // With the password restored, the next call fails with a message that the inactivity
            // time was exceeded.
            Assert.Contains("El tiempo de inactividad ha sido superado", Assert.Throws<COMException>(() => kactus.Generic(DBNull.Value, out salida)).Message);
        }

        [Fact]
        public void Despues_de_Dispose_una_llamada_falla()
        {
            kactus.Dispose();
            // Once disposed, the client raises COMException on a call instead of reconnecting.
            Assert.Throws<COMException>(() => kactus.BuscarFechaServidor());
        }
    }
}
