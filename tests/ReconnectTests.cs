using System;
using System.Runtime.InteropServices;
using KNmRcotiWCF;
using Xunit;

namespace KNmRcotiBD.Tests
{
    public class ReconnectTests : IClassFixture<AppServerFixture>
    {
        private readonly AppServerFixture fixture;

        public ReconnectTests(AppServerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void GetRecordsLogsInAgainAfterRestartAndGenericDoesNot()
        {
            KNmRcoti records = fixture.Connect();
            KNmRcoti generic = fixture.Connect();
            fixture.Host.Abort();
            fixture.Host = AppServer.Start(fixture.Port, AppServerFixture.User, AppServerFixture.Password);

            object parameters = DBNull.Value;
            object owner = null;
            int recs;
            // The stand-in refuses AS_GetRecords to a session that has not logged in.
            object rows = records.AS_GetRecords("x", -1, out recs, 0, "SELECT 'ok'", ref parameters, ref owner);
            Assert.Equal(new object[] { new object[] { "ok" } }, (object[])rows);

            object dataOut;
            COMException e = Assert.Throws<COMException>(() => generic.Generic(new object[0], out dataOut));
            Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", e.Message);
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            KNmRcoti server = fixture.Connect();
            server.Dispose();
            COMException e = Assert.Throws<COMException>(() => server.AsignaEmpresa(new object[] { "EMP01" }));
            Assert.Contains("ObjectDisposedException", e.Message);
        }
    }
}
