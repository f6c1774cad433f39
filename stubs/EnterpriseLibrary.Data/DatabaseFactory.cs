// Stand-in for Microsoft Enterprise Library Data Access Application Block (DatabaseFactory):
// only the members the DAL calls, handing on to MySqlConnector.
// Connection strings come from <connectionStrings> (System.Configuration.ConfigurationManager):
// - CreateDatabase(name): the entry with that name (e.g. "RecordPrimaryDB").
// - CreateDatabase(): the entry named "ConnectionString" if present, else the first entry that is
//   not a machine-level one ("LocalSqlServer", "LocalSqliteServer" from machine.config).
// The value is a MySqlConnector connection string; options (AllowUserVariables etc.) belong in the config.
using System;
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        private const string DefaultName = "ConnectionString";

        public static Database CreateDatabase()
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[DefaultName];
            if (settings == null)
            {
                foreach (ConnectionStringSettings entry in ConfigurationManager.ConnectionStrings)
                {
                    if (entry.Name != "LocalSqlServer" && entry.Name != "LocalSqliteServer")
                    {
                        settings = entry;
                        break;
                    }
                }
            }
            if (settings == null)
            {
                throw new InvalidOperationException("No connection string is configured for the default database.");
            }
            return new Database(settings.ConnectionString);
        }

        public static Database CreateDatabase(string name)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[name];
            if (settings == null)
            {
                throw new InvalidOperationException("Connection string \"" + name + "\" is not configured.");
            }
            return new Database(settings.ConnectionString);
        }
    }
}
