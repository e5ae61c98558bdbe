/*
 * Defines the row type for application log entries and its LINQ to DB fluent mapping, applied
 * through a shared static mapper instance.
 */
using System;
using Daltatra.Caravan.DataAccess.Sql.Core;
using LinqToDB.Mapping;

namespace Daltatra.Caravan.DataAccess.Sql.Logging.Entities
{
    /// <summary>
    ///   An application's log entry, in "CARAVAN_LOG_ENTRIES".
    /// </summary>
    internal sealed class SqlLogEntry
    {
        public long Id { get; set; }

        public int AppId { get; set; }

        public string LogLevel { get; set; }

        public DateTime Date { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    ///   Mapping of <see cref="SqlLogEntry"/>.
    /// </summary>
    internal sealed class SqlLogEntryTypeConfiguration : ILinqToDbEntityMapper<SqlLogEntry>
    {
        /// <summary>
        /// One instance serves all callers because Map reads no fields and keeps no state between
        /// calls.
        /// </summary>
        public static readonly ILinqToDbEntityMapper<SqlLogEntry> EntityMapper = new SqlLogEntryTypeConfiguration();

        public void Map(FluentMappingBuilder fluentMappingBuilder)
        {
            // HasIdentity lets the database generate Id, so InsertWithInt64Identity returns the
            // new key instead of the caller setting it.
            fluentMappingBuilder.Entity<SqlLogEntry>()
                .HasTableName("CARAVAN_LOG_ENTRIES")
                .HasPrimaryKey(x => x.Id)
                .HasIdentity(x => x.Id);
        }
    }
}
