// Stand-in for System.Data.OleDb and the Jet engine, which work on Windows only. It holds the
// members that the DAL's OleHelper calls and hands the work to SQLite (Microsoft.Data.Sqlite):
// the Data Source of the Jet connection string is opened as a SQLite file, Access's
// "Select Top N ..." becomes "Select ... Limit N", and values come back in the types Jet gives.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbException : DbException
    {
        public OleDbException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public sealed class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        /// <summary>
        /// Opens the Data Source as an existing SQLite file; a missing file is an error, as with Jet.
        /// </summary>
        public OleDbConnection(string connectionString)
        {
            var dataSource = (string)new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"];
            Inner = new SqliteConnection(new SqliteConnectionStringBuilder
            {
                DataSource = dataSource.Replace('\\', Path.DirectorySeparatorChar),
                Mode = SqliteOpenMode.ReadWrite
            }.ToString());
        }

        public ConnectionState State => Inner.State;

        public void Open() => OleDbCommand.Run(() => { Inner.Open(); return 0; });

        public void Close() => Inner.Close();

        public OleDbCommand CreateCommand() => new OleDbCommand { Connection = this };

        public OleDbTransaction BeginTransaction() => new OleDbTransaction(Inner.BeginTransaction());

        /// <summary>
        /// Rolls back a transaction that was never committed.
        /// </summary>
        public void Dispose() => Inner.Dispose();
    }

    public sealed class OleDbTransaction
    {
        internal readonly SqliteTransaction Inner;

        internal OleDbTransaction(SqliteTransaction inner)
        {
            Inner = inner;
        }

        public void Commit() => Inner.Commit();
    }

    public sealed class OleDbParameter
    {
        internal readonly string Name;
        internal readonly object Value;

        public OleDbParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }

    public sealed class OleDbCommand : IDisposable
    {
        private static readonly Regex Top =
            new Regex(@"^\s*Select\s+Top\s+(\d+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        public OleDbConnection Connection { get; set; }

        public OleDbTransaction Transaction { get; set; }

        public string CommandText { get; set; }

        public List<OleDbParameter> Parameters { get; } = new List<OleDbParameter>();

        public int ExecuteNonQuery()
        {
            using (var command = Prepare())
            {
                return Run(command.ExecuteNonQuery);
            }
        }

        /// <summary>
        /// The first column of the first row, or null when there is no row.
        /// </summary>
        public object ExecuteScalar()
        {
            using (var reader = ExecuteReader())
            {
                return reader.Read() ? reader[0] : null;
            }
        }

        public OleDbDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);

        /// <summary>
        /// With CloseConnection, closing the reader closes the connection.
        /// </summary>
        public OleDbDataReader ExecuteReader(CommandBehavior behavior) =>
            new OleDbDataReader(Run(() => Prepare().ExecuteReader(behavior)));

        public void Dispose()
        {
        }

        private SqliteCommand Prepare()
        {
            var command = Connection.Inner.CreateCommand();
            command.Transaction = Transaction?.Inner;
            command.CommandText = Top.Replace(CommandText, "Select $2 Limit $1");
            foreach (var parameter in Parameters)
            {
                command.Parameters.AddWithValue(parameter.Name, parameter.Value);
            }
            return command;
        }

        internal static T Run<T>(Func<T> work)
        {
            try
            {
                return work();
            }
            catch (SqliteException ex)
            {
                throw new OleDbException(ex.Message, ex);
            }
        }
    }

    public sealed class OleDbDataReader : IDisposable
    {
        private readonly SqliteDataReader inner;

        internal OleDbDataReader(SqliteDataReader inner)
        {
            this.inner = inner;
        }

        internal int FieldCount => inner.FieldCount;

        internal string GetName(int ordinal) => inner.GetName(ordinal);

        public bool Read() => OleDbCommand.Run(inner.Read);

        /// <summary>
        /// A Yes/No column (declared BOOLEAN) gives bool, a Date/Time column (DATETIME) DateTime,
        /// an integer int (Jet's Long), NULL DBNull, and anything else what SQLite holds.
        /// </summary>
        public object this[int ordinal]
        {
            get
            {
                if (inner.IsDBNull(ordinal))
                {
                    return DBNull.Value;
                }
                switch (inner.GetDataTypeName(ordinal).ToUpperInvariant())
                {
                    case "BOOLEAN":
                        return inner.GetBoolean(ordinal);
                    case "DATETIME":
                        return inner.GetDateTime(ordinal);
                }
                var value = inner.GetValue(ordinal);
                return value is long number ? (int)number : value;
            }
        }

        public void Close() => inner.Close();

        public void Dispose() => Close();
    }

    public sealed class OleDbDataAdapter
    {
        private readonly OleDbCommand selectCommand;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            this.selectCommand = selectCommand;
        }

        /// <summary>
        /// Adds one table to the DataSet with the rows of the select command, as Jet types them.
        /// </summary>
        public int Fill(DataSet dataSet)
        {
            var table = dataSet.Tables.Add();
            using (var reader = selectCommand.ExecuteReader())
            {
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(reader.GetName(i), typeof(object));
                }
                while (reader.Read())
                {
                    var values = new object[reader.FieldCount];
                    for (var i = 0; i < values.Length; i++)
                    {
                        values[i] = reader[i];
                    }
                    table.Rows.Add(values);
                }
            }
            return table.Rows.Count;
        }
    }
}
