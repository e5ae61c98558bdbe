using System.Data.Common;

namespace Daltatra.Caravan.DataAccess.Sql
{
    /// <summary>
    ///   The caller's data source: its kind and new, unopened connections to it.
    /// </summary>
    public interface ICaravanDataSourceManager
    {
        CaravanDataSourceKind DataSourceKind { get; }

        DbConnection CreateConnection();
    }
}
