/*
 * Defines the row type for per-application, per-level log switches and its LINQ to DB fluent
 * mapping, exposed through a static mapper instance.
 */
using Daltatra.Caravan.DataAccess.Sql.Core;
using LinqToDB.Mapping;

namespace Daltatra.Caravan.DataAccess.Sql.Logging.Entities
{
    /// <summary>
    ///   An application's setting for one log level, in "CARAVAN_LOG_SETTINGS".
    /// </summary>
    internal sealed class SqlLogSetting
    {
        public int AppId { get; set; }

        public string LogLevel { get; set; }

        /// <summary>
        /// Left unset, this is false, e.g. the tests' Error setting ends up disabled.
        /// </summary>
        public bool Enabled { get; set; }
    }

    /// <summary>
    ///   Mapping of <see cref="SqlLogSetting"/>.
    /// </summary>
    internal sealed class SqlLogSettingTypeConfiguration : ILinqToDbEntityMapper<SqlLogSetting>
    {
        public static readonly ILinqToDbEntityMapper<SqlLogSetting> EntityMapper = new SqlLogSettingTypeConfiguration();

        public void Map(FluentMappingBuilder fluentMappingBuilder)
        {
            // The composite key allows one row per application and level, so inserting the same
            // pair twice fails with a database error; LogLevel is capped at 8 characters.
            fluentMappingBuilder.Entity<SqlLogSetting>()
                .HasTableName("CARAVAN_LOG_SETTINGS")
                .HasPrimaryKey(x => new { x.AppId, x.LogLevel })
                .Property(x => x.LogLevel).HasLength(8);
        }
    }
}
