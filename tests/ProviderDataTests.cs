using System;
using Xunit;

namespace KNmRcotiBD.Tests
{
    public class ProviderDataTests : IClassFixture<AppServerFixture>
    {
        private readonly AppServerFixture fixture;

        public ProviderDataTests(AppServerFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Creates table (codigo, nombre) holding ("A", "Ana") and ("B", "Luis") through AS_Execute and AS_ApplyUpdates.</summary>
        private KNmRcoti CreateTable(string table)
        {
            KNmRcoti server = fixture.Connect();
            object parameters = null;
            object owner = null;
            server.AS_Execute(table, "CREATE TABLE " + table + "(codigo, nombre)", ref parameters, ref owner);
            int errors;
            object delta = new object[] { new object[] { "A", "Ana" }, new object[] { "B", "Luis" } };
            Assert.Equal(DBNull.Value, server.AS_ApplyUpdates(table, delta, 0, out errors, ref owner));
            Assert.Equal(0, errors);
            return server;
        }

        [Fact]
        public void RowsAreWrittenAndReadBack()
        {
            KNmRcoti server = CreateTable("clientes");
            object parameters = DBNull.Value;
            object owner = null;
            int recs;
            object rows = server.AS_GetRecords("clientes", -1, out recs, 0, null, ref parameters, ref owner);
            Assert.Equal(new object[] { new object[] { "A", "Ana" }, new object[] { "B", "Luis" } }, (object[])rows);
            Assert.Equal(2, recs);
            // Count 1 keeps only the first of the two rows.
            Assert.Single((object[])server.AS_GetRecords("clientes", 1, out recs, 0, "", ref parameters, ref owner));
            // A single value rather than an array is bound as the one ? parameter, so only codigo
            // "B" matches.
            parameters = "B";
            rows = server.AS_GetRecords("clientes", -1, out recs, 0, "SELECT nombre FROM clientes WHERE codigo = ?", ref parameters, ref owner);
            Assert.Equal(new object[] { new object[] { "Luis" } }, (object[])rows);
            Assert.Equal("", parameters);
        }

        [Fact]
        public void ProviderDescribesItsTableAndRows()
        {
            KNmRcoti server = CreateTable("productos");
            object owner = null;
            Assert.Contains("productos", (object[])server.AS_GetProviderNames());
            // AS_GetParams lists the table's column names in their declared order.
            Assert.Equal(new object[] { "codigo", "nombre" }, (object[])server.AS_GetParams("productos", ref owner));
            // AS_RowRequest matches Row against the first column, codigo here, and returns that
            // one row without the outer array.
            Assert.Equal(new object[] { "B", "Luis" }, (object[])server.AS_RowRequest("productos", "B", 0, ref owner));
        }

        [Fact]
        public void DataRequestTakesAnArrayOrDBNull()
        {
            KNmRcoti server = CreateTable("bodegas");
            Assert.Equal(new object[] { new object[] { "A", "Ana" } }, (object[])server.AS_DataRequest("bodegas", new object[] { "A" }));
            Assert.Empty((object[])server.AS_DataRequest("bodegas", DBNull.Value));
            Assert.Throws<InvalidCastException>(() => server.AS_DataRequest("bodegas", "A"));
        }
    }
}
