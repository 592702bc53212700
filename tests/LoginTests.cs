/*
 * Checks the login behaviour of the connection that the shared fixture hands out, against
 * AppServer's ProgramLogin and CheckLogin. Matching credentials return 0, echo the user as the
 * only output item and leave the error empty. A wrong password returns 1 with the server's text. A
 * call made before any login surfaces the server's fault text as a COMException message.
 */
using System.Runtime.InteropServices;
using Xunit;

namespace KNmRcotiBD.Tests
{
    public class LoginTests : IClassFixture<AppServerFixture>
    {
        private readonly AppServerFixture fixture;

        public LoginTests(AppServerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void GoodCredentialsLogIn()
        {
            KNmRcoti server = fixture.Connect(false);
            object dataOut;
            string error;
            Assert.Equal(0, server.ProgramLogin(new object[] { AppServerFixture.User, AppServerFixture.Password }, out dataOut, out error));
            Assert.Equal(new object[] { AppServerFixture.User }, (object[])dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void WrongPasswordGivesServerText()
        {
            KNmRcoti server = fixture.Connect(false);
            object dataOut;
            string error;
            // "mal" differs from the fixture password, so ProgramLogin takes its failure branch,
            // which returns 1 with this fixed text.
            Assert.Equal(1, server.ProgramLogin(new object[] { AppServerFixture.User, "mal" }, out dataOut, out error));
            Assert.Equal("Usuario o clave no válidos", error);
        }

        [Fact]
        public void CallBeforeLoginRaisesServerFault()
        {
            KNmRcoti server = fixture.Connect(false);
            // No login was made on this connection, so the server still holds a null user and
            // CheckLogin's fault text is expected here.
            COMException e = Assert.Throws<COMException>(() => server.AS_GetProviderNames());
            Assert.Equal("Sesión no iniciada", e.Message);
        }
    }
}
