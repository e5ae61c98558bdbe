namespace Daltatra.Caravan.DataAccess.Sql
{
    /// <summary>
    ///   Kinds of data source that SQL DataAccess supports.
    /// </summary>
    public enum CaravanDataSourceKind
    {
        MySql,
        Oracle,
        PostgreSql,
        SqlServer,
        SqlServerCe
    }
}
