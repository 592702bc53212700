using System;
using Xunit;

namespace KNmRcotiBD.Tests
{
    public class ProgramCallsTests : IClassFixture<AppServerFixture>
    {
        private readonly KNmRcoti server;

        public ProgramCallsTests(AppServerFixture fixture)
        {
            server = fixture.Connect();
        }

        private object[] Sql(params object[] dataIn)
        {
            object dataOut;
            string error;
            Assert.Equal(0, server.EjecutarSQL(dataIn, out dataOut, out error));
            return (object[])dataOut;
        }

        [Fact]
        public void EjecutarSQLReadsRowsAndReportsErrors()
        {
            // The first element is the SQL and the rest bind in order to its ? marks. With 41
            // bound, one row with one column comes back, and SQLite gives the sum as a long, 42L.
            Assert.Equal(new object[] { new object[] { 42L } }, Sql("SELECT ? + 1", 41));
            object dataOut;
            string error;
            Assert.Equal(1, server.EjecutarSQL(new object[] { "SELEC 1" }, out dataOut, out error));
            Assert.Contains("syntax error", error);
            Assert.Empty((object[])dataOut);
        }

        [Fact]
        public void GenericSeesTheCompany()
        {
            server.AsignaEmpresa(new object[] { "EMP01" });
            object dataOut;
            // Generic returns the input length, 1 here. Its output is the session's user, then the
            // company set by AsignaEmpresa, then the input.
            Assert.Equal(1, server.Generic(new object[] { "x" }, out dataOut));
            Assert.Equal(new object[] { AppServerFixture.User, "EMP01", "x" }, (object[])dataOut);
        }

        [Fact]
        public void ServerDateIsNow()
        {
            Assert.InRange(server.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ProgramRecordsAreWrittenAndFound()
        {
            server.ActualizarSalidas("NOM001");
            // ActualizarSalidas stores the program code with the session's user, so the lookup
            // finds admin.
            Assert.Equal(new object[] { new object[] { AppServerFixture.User } }, Sql("SELECT usuario FROM salidas WHERE programa = ?", "NOM001"));
            Sql("INSERT INTO programas VALUES (?, ?)", "NOM002", "/kactus/nom002");
            object dataOut;
            server.BuscarPathProgramaArreglo(new object[] { "NOM002", "NADA" }, "", "", "", out dataOut);
            // A code with no row in programas gives "" in its place, so the output stays aligned
            // with the input codes.
            Assert.Equal(new object[] { "/kactus/nom002", "" }, (object[])dataOut);
            Assert.Equal(2, server.GenerarRMT(new object[] { "a", "b" }));
        }
    }
}
