/*
 * Contract for adding one entity type's mappings to a shared LINQ to DB fluent mapping builder.
 */
using LinqToDB.Mapping;

namespace Daltatra.Caravan.DataAccess.Sql.Core
{
    internal interface ILinqToDbEntityMapper<TEntity>
    {
        void Map(FluentMappingBuilder fluentMappingBuilder);
    }
}
