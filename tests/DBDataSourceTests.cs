/*
 * Tests DBDataSource through a minimal subclass against a local SqlServer that each test starts on
 * construction and stops in Dispose. xUnit creates a new class instance for every test, so each
 * test gets its own server and an empty database. NewSource points a connection string at the
 * server's port and sets cmd from GetCmd. ExecuteNonQuery and ExecuteScalar then run statements
 * with whatever parameters are on that command. The tests check parameter binding, the CLR types
 * that come back from scalars, SQL errors and failure to connect.
 */
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using RiskLib;
using RiskLib.DataSource;
using SqlServerStandIn;
using Xunit;

namespace RiskLib.Tests
{
    public class DBDataSourceTests : IDisposable
    {
        /// <summary>
        /// The library's caller hands in its own SQL Server source; this is a short one.
        /// </summary>
        private class PriceDataSource : DBDataSource
        {
            public PriceDataSource(string connString) : base(connString) { }

            /// <summary>
            /// Supplies the one member DBDataSource leaves to the caller; here the whole matched
            /// text becomes the product code.
            /// </summary>
            protected override IProductCode GetProductCodeFromMatch(Match match)
            {
                return new SimpleProductCode(match.Value);
            }
        }

        /// <summary>
        /// The port is read back from server.Port when the connection string is built, not taken
        /// from this argument.
        /// </summary>
        private readonly SqlServer server = new SqlServer(0);

        public DBDataSourceTests()
        {
            server.Start();
        }

        public void Dispose()
        {
            server.Stop();
        }

        private PriceDataSource NewSource()
        {
            PriceDataSource source = new PriceDataSource("Data Source=tcp:127.0.0.1," + server.Port + ";User ID=risk;Password=any;Encrypt=false;Pooling=false");
            // The execute methods use source.cmd, so it must be set before parameters are added;
            // the tests add and change parameters on this object directly.
            source.cmd = source.GetCmd();
            return source;
        }

        [Fact]
        public void ParametersGoInAndValuesComeBack()
        {
            PriceDataSource source = NewSource();
            source.ExecuteNonQuery("CREATE TABLE prices (code TEXT, day DATETIME, close FLOAT, volume BIGINT, lots INT)");
            source.cmd.Parameters.AddWithValue("@code", "IBM");
            source.cmd.Parameters.AddWithValue("@day", new DateTime(2024, 3, 8));
            source.cmd.Parameters.AddWithValue("@close", 190.4);
            source.cmd.Parameters.AddWithValue("@volume", 4620000L);
            // DBNull.Value stores SQL NULL in lots for the first row.
            source.cmd.Parameters.AddWithValue("@lots", DBNull.Value);

            Assert.Equal(1, source.ExecuteNonQuery("INSERT INTO prices VALUES (@code, @day, @close, @volume, @lots)"));
            // The same parameter objects are reused; only code and lots change, so the second row
            // is KO with lots 7 and the same day, close and volume.
            source.cmd.Parameters["@code"].Value = "KO";
            source.cmd.Parameters["@lots"].Value = 7;
            Assert.Equal(1, source.ExecuteNonQuery("INSERT INTO prices VALUES (@code, @day, @close, @volume, @lots)"));
            // The update touches both rows, and IBM's close goes from 190.4 to 191.4.
            Assert.Equal(2, source.ExecuteNonQuery("UPDATE prices SET close = close + 1"));
            // Parameters are cleared here; the later query that needs @day adds it again.
            source.cmd.Parameters.Clear();

            // COUNT(*) comes back as a long, so the expected value is 2L, not 2.
            Assert.Equal(2L, source.ExecuteScalar("SELECT COUNT(*) FROM prices"));
            Assert.Equal("KO", source.ExecuteScalar("SELECT code FROM prices WHERE lots = 7"));
            Assert.Equal(191.4, source.ExecuteScalar("SELECT close FROM prices WHERE code = 'IBM'"));
            // A NULL column comes back as DBNull.Value, not as null.
            Assert.Equal(DBNull.Value, source.ExecuteScalar("SELECT lots FROM prices WHERE code = 'IBM'"));
            source.cmd.Parameters.AddWithValue("@day", new DateTime(2024, 3, 8));
            // The BIGINT volume comes back as a long equal to the bound 4620000L.
            Assert.Equal(4620000L, source.ExecuteScalar("SELECT volume FROM prices WHERE day = @day AND code = 'KO'"));
        }

        [Fact]
        public void BadStatementThrowsSqlException()
        {
            SqlException ex = Assert.Throws<SqlException>(() => NewSource().ExecuteNonQuery("SELEC nothing"));
            Assert.Contains("syntax error", ex.Message);
        }

        [Fact]
        public void NothingListeningMakesGetConnThrow()
        {
            // Connect Timeout=2 bounds the wait on the closed port, and GetConn surfaces the
            // failure as a SqlException.
            Assert.Throws<SqlException>(() => new PriceDataSource("Data Source=tcp:127.0.0.1," + Ports.Closed() + ";User ID=risk;Password=any;Encrypt=false;Connect Timeout=2").GetConn());
        }
    }
}
