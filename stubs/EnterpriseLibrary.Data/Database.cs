// Stand-in for Microsoft Enterprise Library Data Access Application Block (Database):
// only the members the DAL calls, handing on to MySqlConnector.
// Parameter names are stored as "@name" and looked up with or without '@'.
// ReturnValue parameters become OUTPUT parameters of the same name (the MariaDB procedures
// have an OUT parameter instead of RETURN n). Each Execute* opens its own connection and closes it;
// ExecuteReader's connection closes with the reader, and output values are set once the reader is closed.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class Database
    {
        private readonly string connectionString;

        /// <summary>
        /// Enterprise Library's Database is abstract and is built from a connection string and a
        /// provider factory. This one is concrete, takes only the connection string, and every
        /// command it creates is a MySqlCommand.
        /// </summary>
        internal Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            return new MySqlCommand(storedProcedureName) { CommandType = CommandType.StoredProcedure };
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            return new MySqlCommand(query) { CommandType = CommandType.Text };
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            Add(command, name, dbType, 0, ParameterDirection.Input, value);
        }

        public void AddOutParameter(DbCommand command, string name, DbType dbType, int size)
        {
            Add(command, name, dbType, size, ParameterDirection.Output, DBNull.Value);
        }

        public void AddParameter(DbCommand command, string name, DbType dbType, int size, ParameterDirection direction,
            bool nullable, byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
        {
            if (direction == ParameterDirection.ReturnValue)
            {
                direction = ParameterDirection.Output;
            }
            MySqlParameter parameter = Add(command, name, dbType, size, direction, value);
            parameter.IsNullable = nullable;
            parameter.Precision = precision;
            parameter.Scale = scale;
            parameter.SourceColumn = sourceColumn;
            parameter.SourceVersion = sourceVersion;
        }

        public object GetParameterValue(DbCommand command, string name)
        {
            string wanted = name.TrimStart('@');
            foreach (DbParameter parameter in command.Parameters)
            {
                if (string.Equals(parameter.ParameterName.TrimStart('@'), wanted, StringComparison.OrdinalIgnoreCase))
                {
                    return ToClrType(parameter.Value, parameter.DbType);
                }
            }
            throw new ArgumentException("Parameter \"" + name + "\" is not in the command.", "name");
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            using (Open(command))
            {
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(DbCommand command)
        {
            using (Open(command))
            {
                return command.ExecuteScalar();
            }
        }

        public object ExecuteScalar(CommandType commandType, string commandText)
        {
            using (DbCommand command = new MySqlCommand(commandText) { CommandType = commandType })
            {
                return ExecuteScalar(command);
            }
        }

        public IDataReader ExecuteReader(DbCommand command)
        {
            MySqlConnection connection = Open(command);
            try
            {
                return new CaseExactDataReader(command.ExecuteReader(CommandBehavior.CloseConnection));
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        public IDataReader ExecuteReader(CommandType commandType, string commandText)
        {
            return ExecuteReader(new MySqlCommand(commandText) { CommandType = commandType });
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            using (Open(command))
            using (MySqlDataAdapter adapter = new MySqlDataAdapter((MySqlCommand)command))
            {
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);
                return dataSet;
            }
        }

        public DataSet ExecuteDataSet(CommandType commandType, string commandText)
        {
            using (DbCommand command = new MySqlCommand(commandText) { CommandType = commandType })
            {
                return ExecuteDataSet(command);
            }
        }

        private static MySqlParameter Add(DbCommand command, string name, DbType dbType, int size, ParameterDirection direction, object value)
        {
            MySqlParameter parameter = new MySqlParameter();
            parameter.ParameterName = name.StartsWith("@") ? name : "@" + name;
            parameter.DbType = dbType;
            parameter.Size = size;
            parameter.Direction = direction;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
            return parameter;
        }

        private MySqlConnection Open(DbCommand command)
        {
            MySqlConnection connection = new MySqlConnection(connectionString);
            try
            {
                connection.Open();
            }
            catch
            {
                connection.Dispose();
                throw;
            }
            command.Connection = connection;
            return connection;
        }

        // Output values come back as the server's type; give callers the CLR type of the declared DbType
        // (e.g. "(int)GetParameterValue(cmd, "OperatorId")" needs an Int32).
        private static object ToClrType(object value, DbType dbType)
        {
            if (value == null || value is DBNull || !(value is IConvertible))
            {
                return value ?? DBNull.Value;
            }
            // Enterprise Library's GetParameterValue returns the parameter's Value unconverted.
            // Here only the four DbTypes below are converted, so any other declared type, such as
            // String or Decimal, still comes back as the type the server sent.
            switch (dbType)
            {
                case DbType.Int16: return Convert.ToInt16(value, CultureInfo.InvariantCulture);
                case DbType.Int32: return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case DbType.Int64: return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case DbType.Boolean: return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                default: return value;
            }
        }
    }
}
