/*
 * Integration tests run SqlLogDataConnection against live MySQL and PostgreSQL databases, handing
 * it one pre-built connection through a record implementing ICaravanDataSourceManager. Each run
 * drops and recreates the three mapped tables, inserts apps, settings and entries, then checks the
 * duplicate-key failure, the filtered settings and a join of entries to app names.
 */
using System;
using System.Data.Common;
using System.Linq;
using Daltatra.Caravan.DataAccess.Sql.Logging;
using Daltatra.Caravan.DataAccess.Sql.Logging.Entities;
using Daltatra.Caravan.DataAccess.Sql.Security.Entities;
using LinqToDB;
using MySqlConnector;
using Npgsql;
using Xunit;

namespace Daltatra.Caravan.DataAccess.Sql.Tests
{
    public sealed class SqlLogDataConnectionTests
    {
        /// <summary>
        /// One string serves both theory cases.
        /// </summary>
        private const string ConnectionString = "Server=localhost;Database=caravan;User ID=caravan;Password=caravan";

        [Theory]
        [InlineData(CaravanDataSourceKind.MySql)]
        [InlineData(CaravanDataSourceKind.PostgreSql)]
        public void StoresAndReadsAppsSettingsAndEntries(CaravanDataSourceKind kind)
        {
            using DbConnection connection = kind == CaravanDataSourceKind.MySql ? new MySqlConnection(ConnectionString) : new NpgsqlConnection(ConnectionString);
            using var db = new SqlLogDataConnection(new DataSourceManager(kind, connection));
            // Ignoring a missing table lets the first run work on an empty database, and
            // recreating resets rows and identity counters.
            void Recreate<T>() { db.DropTable<T>(throwExceptionIfNotExists: false); db.CreateTable<T>(); }
            Recreate<SqlSecApp>();
            Recreate<SqlLogSetting>();
            Recreate<SqlLogEntry>();

            db.Insert(new SqlSecApp { Id = 1, Name = "alpha" });
            db.Insert(new SqlSecApp { Id = 2, Name = "beta" });
            var setting = new SqlLogSetting { AppId = 2, LogLevel = "Warn", Enabled = true };
            db.Insert(setting);
            db.Insert(new SqlLogSetting { AppId = 2, LogLevel = "Error" });
            // Re-inserting (2, "Warn") violates the composite key; ThrowsAny accepts
            // provider-specific DbException subclasses.
            Assert.ThrowsAny<DbException>(() => db.Insert(setting));
            var date = new DateTime(2026, 12, 13, 10, 30, 0);
            var first = db.InsertWithInt64Identity(new SqlLogEntry { AppId = 2, LogLevel = "Warn", Date = date, Message = "first" });
            var second = db.InsertWithInt64Identity(new SqlLogEntry { AppId = 1, LogLevel = "Error", Date = date, Message = "second" });

            // AsEnumerable moves filtering to memory; only the Warn row is enabled.
            Assert.Equal((2, "Warn", true), db.LogSettings.AsEnumerable().Select(x => (x.AppId, x.LogLevel, x.Enabled)).Single(x => x.Enabled));
            // Ordering by Id puts first before second; the join turns AppId 2 into beta.
            Assert.Equal(
                new[] { (first, "beta", "Warn", date, "first"), (second, "alpha", "Error", date, "second") },
                from e in db.LogEntries join a in db.SecApps on e.AppId equals a.Id orderby e.Id select ValueTuple.Create(e.Id, a.Name, e.LogLevel, e.Date, e.Message));
        }

        [Fact]
        public void UnsupportedKindThrowsWhileConstructing()
        {
            // Casting 99 gives a kind outside the enum, which the constructor must reject.
            Assert.Throws<NotSupportedException>(() => new SqlLogDataConnection(new DataSourceManager((CaravanDataSourceKind)99, null)));
        }

        private sealed record DataSourceManager(CaravanDataSourceKind DataSourceKind, DbConnection Connection) : ICaravanDataSourceManager
        {
            /// <summary>
            /// Returns the same connection on every call, which the test's using disposes.
            /// </summary>
            public DbConnection CreateConnection() => Connection;
        }
    }
}
