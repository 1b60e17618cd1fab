/*
 * Command-line example that logs in to an application server, stores the rows given on the command
 * line under one provider and reads them back. It then prints the record count, each row, the
 * provider names and the server's date. The arguments are positional: server, port, user,
 * password, provider name, then the rows.
 */
using System;
using KNmRicseBD;

namespace Ejemplo
{
    class Program
    {
        static int Main(string[] args)
        {
            KNmRicse kactus = new KNmRicse();
            kactus.Set_Appserver(args[0], args[1]);
            object datos;
            string error;
            // A result of 1 means the login was refused, so the server's message is printed and
            // the process exits with code 1.
            if (kactus.ProgramLogin(new object[] { args[2], args[3] }, out datos, out error) == 1)
            {
                Console.WriteLine(error);
                return 1;
            }
            // Rows start at index 5, so with seven arguments the last two become a two-element
            // array.
            object[] filas = new object[args.Length - 5];
            Array.Copy(args, 5, filas, 0, filas.Length);
            int errores;
            int registros;
            object dueno = null;
            object parametros = DBNull.Value;
            kactus.AS_ApplyUpdates(args[4], filas, -1, out errores, ref dueno);
            object[] leidos = (object[])kactus.AS_GetRecords(args[4], -1, out registros, 0, "", ref parametros, ref dueno);
            Console.WriteLine(registros);
            foreach (object fila in leidos)
            {
                Console.WriteLine(fila);
            }
            Console.WriteLine(kactus.AS_GetProviderNames());
            Console.WriteLine(kactus.BuscarFechaServidor());
            kactus.Dispose();
            return 0;
        }
    }
}
