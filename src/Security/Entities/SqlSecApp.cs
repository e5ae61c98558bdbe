/*
 * Defines the application row type and its LINQ to DB fluent mapping, which log entries join
 * through their AppId.
 */
using Daltatra.Caravan.DataAccess.Sql.Core;
using LinqToDB.Mapping;

namespace Daltatra.Caravan.DataAccess.Sql.Security.Entities
{
    /// <summary>
    ///   An application, in "SEC_APPS".
    /// </summary>
    internal sealed class SqlSecApp
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    ///   Mapping of <see cref="SqlSecApp"/>.
    /// </summary>
    internal sealed class SqlSecAppTypeConfiguration : ILinqToDbEntityMapper<SqlSecApp>
    {
        public static readonly ILinqToDbEntityMapper<SqlSecApp> EntityMapper = new SqlSecAppTypeConfiguration();

        public void Map(FluentMappingBuilder fluentMappingBuilder)
        {
            // Id is a primary key but not an identity, so callers must supply it on insert, as the
            // tests do with 1 and 2.
            fluentMappingBuilder.Entity<SqlSecApp>()
                .HasTableName("SEC_APPS")
                .HasPrimaryKey(x => x.Id);
        }
    }
}
