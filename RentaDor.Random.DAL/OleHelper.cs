/*
 * Holds the shared Jet connection string and the static helpers that the DAL classes use to run
 * SQL against one Access database file. ExecuteNonQuery, ExecuteScalar and ExecuteDataTable each
 * open a fresh connection and dispose it before returning, so no connection state carries between
 * calls and tables come back disconnected. ExecuteReader and OpenCon hand an open connection to
 * the caller, who then owns closing it. The transaction helpers run a batch of statements on a
 * single connection and commit only after the last one succeeds.
 */
#region

using System;
using System.IO;

#endregion

namespace RentaDor.Random.DAL
{
    public class OleHelper
    {
        /// <summary>
        /// The relative path is resolved against the process's current directory when the class is
        /// first used, so starting the program from another folder points at a different file.
        /// </summary>
        private static readonly string conStr =
           "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.GetFullPath(@"Core\Data\database.mdb");

        /// <summary>
        /// ToDBValue maps null to DBNull for writing, and FromDBValue maps DBNull back to null for
        /// reading. Any other value passes through unchanged.
        /// </summary>
        public static object ToDBValue(object obj)
        {
            if (obj == null)
            {
                return System.DBNull.Value;
            }
            return obj;
        }

        public static object FromDBValue(object obj)
        {
            if (obj == System.DBNull.Value)
            {
                return null;
            }
            return obj;
        }

        /// <summary>
        /// Returns the column's maximum plus one, so a largest value of 7 gives 8. It returns 0
        /// when MAX yields DBNull, as with an empty table. The field must hold 32-bit integers for
        /// the cast to succeed.
        /// </summary>
        public static int GetMaxID(string TableName, string FieldName)
        {
            var obj = ExecuteScalar("Select MAX(" + FieldName + ") From " + TableName);
            if (obj == System.DBNull.Value)
            {
                return 0;
            }
            return (int)obj + 1;
        }

        public static int ExecuteNonQuery(string sql, params System.Data.OleDb.OleDbParameter[] parameters)
        {
            using (var con = new System.Data.OleDb.OleDbConnection(conStr))
            {
                con.Open();
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = sql;
                    // A parameter object can belong to only one command's collection at a time, so
                    // each call needs newly built parameters.
                    cmd.Parameters.AddRange(parameters);
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        public static object ExecuteScalar(string sql, params System.Data.OleDb.OleDbParameter[] parameters)
        {
            using (var con = new System.Data.OleDb.OleDbConnection(conStr))
            {
                con.Open();
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.Parameters.AddRange(parameters);
                    return cmd.ExecuteScalar();
                }
            }
        }

        public static System.Data.DataTable ExecuteDataTable(string sql,
            params System.Data.OleDb.OleDbParameter[] parameters)
        {
            using (var con = new System.Data.OleDb.OleDbConnection(conStr))
            {
                con.Open();
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.Parameters.AddRange(parameters);

                    // Fill runs the query and copies the rows into memory, so the returned
                    // DataTable stays usable after the connection is disposed.
                    var adp = new System.Data.OleDb.OleDbDataAdapter(cmd);
                    var ds = new System.Data.DataSet();
                    adp.Fill(ds);

                    return ds.Tables[0];
                }
            }
        }

        /// <summary>
        /// The connection stays open after this returns. The caller must close the reader, which
        /// closes the connection too.
        /// </summary>
        public static System.Data.OleDb.OleDbDataReader ExecuteReader(string sql, params System.Data.OleDb.OleDbParameter[] parameters)
        {
            var con = new System.Data.OleDb.OleDbConnection(conStr);
            con.Open();
            var cmd = con.CreateCommand();
            try
            {
                cmd.CommandText = sql;
                if (parameters != null)
                {
                    cmd.Parameters.AddRange(parameters);
                }

                // CloseConnection ties the connection's lifetime to the reader, which is what lets
                // this method return without closing the connection.
                return cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                // On failure the connection is closed here because no reader will own it. The
                // exception rethrown to callers carries only the original message text.
                con.Close();

                throw new Exception(ex.Message);
            }
        }

        public static void ExecuteTransaction(string[] sql)
        {
            using (var conn = new System.Data.OleDb.OleDbConnection(conStr))
            {
                try
                {
                    conn.Open();

                    var trans = conn.BeginTransaction();

                    using (var command = new System.Data.OleDb.OleDbCommand())
                    {
                        command.Connection = conn;
                        command.Transaction = trans;

                        for (var i = 0; i < sql.Length; i++)
                        {
                            command.CommandText = sql[i];
                            command.ExecuteNonQuery();
                        }

                        // Commit is reached only after every statement has run. An exception skips
                        // it, and the uncommitted work is discarded when the connection is
                        // disposed.
                        trans.Commit();
                    }
                }
                catch (System.Data.OleDb.OleDbException)
                {
                    throw;
                }
            }
        }

        public static void ExecuteTransaction(string[] sql, System.Data.OleDb.OleDbParameter[][] parameters)
        {
            using (var conn = new System.Data.OleDb.OleDbConnection(conStr))
            {
                conn.Open();

                var trans = conn.BeginTransaction();

                using (var command = new System.Data.OleDb.OleDbCommand())
                {
                    command.Connection = conn;
                    command.Transaction = trans;

                    for (var i = 0; i < sql.Length; i++)
                    {
                        command.CommandText = sql[i];
                        // One command is reused for every statement, so the previous statement's
                        // parameters are cleared first. Because OleDb binds by position, leftover
                        // parameters would shift the values onto the wrong placeholders.
                        command.Parameters.Clear();
                        // When the parameter array is null, shorter than sql, or holds null at
                        // index i, that statement runs with no parameters.
                        if (parameters != null && i < parameters.Length && parameters[i] != null)
                        {
                            command.Parameters.AddRange(parameters[i]);
                        }
                        command.ExecuteNonQuery();
                    }

                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Returns an open connection, and the caller must close or dispose it.
        /// </summary>
        public static System.Data.OleDb.OleDbConnection OpenCon()
        {
            var conn = new System.Data.OleDb.OleDbConnection(conStr);

            if (conn.State != System.Data.ConnectionState.Open)
            {
                conn.Open();
            }

            return conn;
        }
    }
}
