/*
 * Opens a LINQ to DB connection for logging data, using the provider dialect that matches the data
 * source manager's kind and the connection that the manager creates. Within the constructor, the
 * data provider is resolved first. The three entity mappers then fill one fluent builder. Its
 * mapping schema is added to the connection. Only after that are applications, log settings and
 * log entries exposed as queryable tables, mapped through that schema.
 */
#region Usings

using System;
using Daltatra.Caravan.DataAccess.Sql.Logging.Entities;
using Daltatra.Caravan.DataAccess.Sql.Security.Entities;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.DataProvider;
using LinqToDB.DataProvider.MySql;
using LinqToDB.DataProvider.Oracle;
using LinqToDB.DataProvider.PostgreSQL;
using LinqToDB.DataProvider.SqlCe;
using LinqToDB.DataProvider.SqlServer;
using LinqToDB.Mapping;

#endregion Usings

namespace Daltatra.Caravan.DataAccess.Sql.Logging
{
    /// <summary>
    ///   LINQ-to-DB data connection for logging objects.
    /// </summary>
    internal sealed class SqlLogDataConnection : DataConnection
    {
        #region Instance Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="SqlLogDataConnection"/> class.
        /// </summary>
        /// <param name="dataSourceManager">The data source manager.</param>
        public SqlLogDataConnection(ICaravanDataSourceManager dataSourceManager) : base(GetDataProvider(dataSourceManager.DataSourceKind), dataSourceManager.CreateConnection())
        {
            // All three mappers write into this one builder, and its schema is added only after
            // every mapper has run. This way the table properties below query through one combined
            // set of mappings.
            var fluentMappingBuilder = new FluentMappingBuilder();

            SqlSecAppTypeConfiguration.EntityMapper.Map(fluentMappingBuilder);
            SqlLogSettingTypeConfiguration.EntityMapper.Map(fluentMappingBuilder);
            SqlLogEntryTypeConfiguration.EntityMapper.Map(fluentMappingBuilder);
            AddMappingSchema(fluentMappingBuilder.Build().MappingSchema);
        }

        #endregion Instance Constructors

        #region Instance Properties

        /// <summary>
        ///   "SEC_APPS" table.
        /// </summary>
        public ITable<SqlSecApp> SecApps => this.GetTable<SqlSecApp>();

        /// <summary>
        ///   "CARAVAN_LOG_SETTINGS" table.
        /// </summary>
        public ITable<SqlLogSetting> LogSettings => this.GetTable<SqlLogSetting>();

        /// <summary>
        ///   "CARAVAN_LOG_ENTRIES" table.
        /// </summary>
        public ITable<SqlLogEntry> LogEntries => this.GetTable<SqlLogEntry>();

        #endregion Instance Properties

        #region Private Static Methods

        /// <summary>
        /// Chooses a fixed dialect version for each supported kind, which decides the SQL that LINQ
        /// to DB generates. For example, SqlServer yields the 2012 dialect, and Oracle yields
        /// version 11 with the managed client.
        /// </summary>
        private static IDataProvider GetDataProvider(CaravanDataSourceKind dataSourceKind)
        {
            switch (dataSourceKind)
            {
                case CaravanDataSourceKind.MySql:
                    return MySqlTools.GetDataProvider(MySqlVersion.MySql57);
                case CaravanDataSourceKind.Oracle:
                    return OracleTools.GetDataProvider(OracleVersion.v11, OracleProvider.Managed);
                case CaravanDataSourceKind.PostgreSql:
                    return PostgreSQLTools.GetDataProvider(PostgreSQLVersion.v92);
                case CaravanDataSourceKind.SqlServer:
                    return SqlServerTools.GetDataProvider(SqlServerVersion.v2012);
                case CaravanDataSourceKind.SqlServerCe:
                    return SqlCeTools.GetDataProvider();
                default:
                    // Arguments to the base constructor are evaluated left to right, so an
                    // unsupported kind throws here before CreateConnection is called on the data
                    // source manager.
                    throw new NotSupportedException($"SQL DataAccess does not (yet?) support '{dataSourceKind}'");
            }
        }

        #endregion Private Static Methods
    }
}
