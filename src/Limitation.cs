/*
 * Declares the trial periods and the features and counts that can be limited, such as MDI views,
 * server connections and imports.
 */
namespace RenmeTo
{
    public enum Period { DuringTrial, AfterTrial }
    public enum Limitation { Num_mdi_views, Allow_gridFS_view, Allow_server_monitoring_view,
        Allow_import_sql_server, Allow_import_postgres, Num_server_connections, Servers, Databases }
}
