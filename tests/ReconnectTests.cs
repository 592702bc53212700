using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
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
            // Aborting the host drops every session. Sessions on the new host start with no user
            // until they log in.
            fixture.Host.Abort();
            fixture.Host = AppServer.Start(fixture.Port, AppServerFixture.User, AppServerFixture.Password);

            object parameters = DBNull.Value;
            object owner = null;
            int recs;
            // The stand-in refuses AS_GetRecords to a session that has not logged in.
            object rows = records.AS_GetRecords("x", -1, out recs, 0, "SELECT 'ok'", ref parameters, ref owner);
            // Getting rows back means that session passed CheckLogin, so the client has logged in
            // again before resending the call.
            Assert.Equal(new object[] { new object[] { "ok" } }, (object[])rows);

            object dataOut;
            // Unlike AS_GetRecords, Generic is expected to fail with the session-expired text
            // instead of being resent.
            COMException e = Assert.Throws<COMException>(() => generic.Generic(new object[0], out dataOut));
            Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", e.Message);
        }

        /// <summary>
        /// Runs call on a new session with a one-second timeout while the stand-in's database is held
        /// for two seconds, so the server applies the call only after the client has timed out.
        /// </summary>
        private void AssertTimesOut(Action<KNmRcoti> call)
        {
            KNmRcoti server = fixture.Connect();
            ((IContextChannel)typeof(KNmRcoti).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server)).OperationTimeout = TimeSpan.FromSeconds(1);
            object db = typeof(AppServer).GetField("db", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            ManualResetEvent held = new ManualResetEvent(false);
            Task hold = Task.Run(() => { lock (db) { held.Set(); Thread.Sleep(2000); } });
            // Waits until the lock is actually held, so the call cannot slip through before it is
            // taken.
            held.WaitOne();
            COMException e = Assert.Throws<COMException>(() => call(server));
            Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", e.Message);
            // Lets the lock go, so that the call waiting on the server can run before the test
            // moves on.
            hold.Wait();
        }

        [Fact]
        public void TimedOutUpdateAndStatementAreNotSentAgain()
        {
            KNmRcoti server = fixture.Connect();
            object parameters = null;
            object owner = null;
            server.AS_Execute("pagos", "CREATE TABLE pagos(codigo)", ref parameters, ref owner);
            int errors;
            object dataOut;
            string error;
            // Both calls change data. The test expects each one to fail on the client and not be
            // sent again, even though the server applies it later.
            AssertTimesOut(timedOut => timedOut.AS_ApplyUpdates("pagos", new object[] { new object[] { "P1" } }, 0, out errors, ref owner));
            AssertTimesOut(timedOut => timedOut.EjecutarSQL(new object[] { "INSERT INTO pagos VALUES (?)", "P2" }, out dataOut, out error));
            // The server applies both calls once the database is free; wait until it has.
            dataOut = new object[0];
            // Polls up to 50 times at 100 ms each, about five seconds, until both rows appear.
            // Exactly one P1 and one P2 shows that neither call ran twice.
            for (int i = 0; i < 50 && ((object[])dataOut).Length < 2; i++)
            {
                Thread.Sleep(100);
                server.EjecutarSQL(new object[] { "SELECT codigo FROM pagos" }, out dataOut, out error);
            }
            Assert.Equal(new object[] { new object[] { "P1" }, new object[] { "P2" } }, (object[])dataOut);
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            KNmRcoti server = fixture.Connect();
            server.Dispose();
            COMException e = Assert.Throws<COMException>(() => server.AsignaEmpresa(new object[] { "EMP01" }));
            // After Dispose, a call is expected to fail with a COMException whose message names
            // ObjectDisposedException.
            Assert.Contains("ObjectDisposedException", e.Message);
        }
    }
}
