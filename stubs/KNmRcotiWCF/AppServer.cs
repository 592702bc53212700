// Stand-in for the app server that KNmRcoti forwards its calls to. One instance per session; the
// data is one SQLite database in memory, shared by all sessions while the process lives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using KactusDiscovery;
using KNmRcotiBD.ServiceReference;
using Mono.Data.Sqlite;

namespace KNmRcotiWCF
{
    // Mono sends a FaultException's own text to the client only when exception details are included.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServer : IAppServerContract
    {
        private static string loginUser;
        private static string loginPassword;
        private static readonly SqliteConnection db = OpenDatabase();
        private string user;
        private object company;

        public static ServiceHost Start(int port, string user, string password)
        {
            loginUser = user;
            loginPassword = password;
            ServiceHost host = new ServiceHost(typeof(AppServer));
            KnownTypesBehavior.Apply(host.AddServiceEndpoint(typeof(IAppServerContract),
                new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + port + "/KNmRcotiWCF"));
            host.Open();
            return host;
        }

        private static SqliteConnection OpenDatabase()
        {
            SqliteConnection connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "CREATE TABLE programas(codigo, ruta); CREATE TABLE salidas(programa, usuario, fecha); CREATE TABLE rmt(usuario, dato)";
                command.ExecuteNonQuery();
            }
            return connection;
        }

        /// <summary>Runs sql with args bound in order to its ? marks; returns the rows it read.</summary>
        private static object[] Query(string sql, params object[] args)
        {
            lock (db)
            {
                using (SqliteCommand command = db.CreateCommand())
                {
                    command.CommandText = sql;
                    foreach (object arg in args)
                    {
                        command.Parameters.Add(new SqliteParameter { Value = arg });
                    }
                    List<object> rows = new List<object>();
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            object[] row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            rows.Add(row.Select(value => value is DBNull ? null : value).ToArray());
                        }
                    }
                    return rows.ToArray();
                }
            }
        }

        /// <summary>The first column of the rows that sql reads.</summary>
        private static object[] Column(string sql, params object[] args)
        {
            return Query(sql, args).Select(row => ((object[])row)[0]).ToArray();
        }

        private static string Table(string provider)
        {
            return "\"" + provider.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>SELECT of the provider's rows whose first column is in the list that follows.</summary>
        private static string SelectByFirstColumn(string provider)
        {
            string firstColumn = (string)Column("SELECT name FROM pragma_table_info(?) WHERE cid = 0", provider)[0];
            return "SELECT * FROM " + Table(provider) + " WHERE " + Table(firstColumn) + " IN ";
        }

        private void CheckLogin()
        {
            if (user == null)
            {
                throw new FaultException("Sesión no iniciada");
            }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (pDataIN != null && pDataIN.Length >= 2 && Equals(pDataIN[0], loginUser) && Equals(pDataIN[1], loginPassword))
            {
                user = loginUser;
                pDataOUT = new object[] { user };
                pStError = "";
                return 0;
            }
            pDataOUT = new object[0];
            pStError = "Usuario o clave no válidos";
            return 1;
        }

        public object AS_GetProviderNames()
        {
            CheckLogin();
            return Column("SELECT name FROM sqlite_master WHERE type = 'table'");
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            CheckLogin();
            return Column("SELECT name FROM pragma_table_info(?)", ProviderName);
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            CheckLogin();
            object[] rows = Query(CommandText == "" ? "SELECT * FROM " + Table(ProviderName) : CommandText, Params ?? new object[0]);
            if (Count >= 0)
            {
                rows = rows.Take(Count).ToArray();
            }
            RecsOut = rows.Length;
            return rows;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            CheckLogin();
            List<object> errors = new List<object>();
            foreach (object[] row in (object[])Delta)
            {
                try
                {
                    Query("INSERT INTO " + Table(ProviderName) + " VALUES (" + string.Join(", ", row.Select(value => "?")) + ")", row);
                }
                catch (SqliteException e)
                {
                    errors.Add(e.Message);
                }
            }
            ErrorCount = errors.Count;
            return errors.Count == 0 ? null : errors.ToArray();
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            CheckLogin();
            return Query(SelectByFirstColumn(ProviderName) + "(?) LIMIT 1", Row).FirstOrDefault();
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            CheckLogin();
            return Query(SelectByFirstColumn(ProviderName) + "(" + string.Join(", ", Data.Select(value => "?")) + ")", Data);
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            CheckLogin();
            Query(CommandText, Params as object[] ?? new object[] { Params });
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            CheckLogin();
            try
            {
                pDataOUT = Query((string)pDataIN[0], pDataIN.Skip(1).ToArray());
                pStError = "";
                return 0;
            }
            catch (SqliteException e)
            {
                pDataOUT = new object[0];
                pStError = e.Message;
                return 1;
            }
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            CheckLogin();
            company = pDataIN[0];
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            CheckLogin();
            pDataOUT = new object[] { user, company }.Concat(pDataIN).ToArray();
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            CheckLogin();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            CheckLogin();
            Query("INSERT INTO salidas VALUES (?, ?, ?)", pStCodProg, user, DateTime.Now);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            CheckLogin();
            pDataOUT = pArrPrograma.Select(code => Column("SELECT ruta FROM programas WHERE codigo = ?", code).DefaultIfEmpty("").First()).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            CheckLogin();
            foreach (object item in pDataIN)
            {
                Query("INSERT INTO rmt VALUES (?, ?)", user, item);
            }
            return pDataIN.Length;
        }
    }
}
