/*
 * Base for SQL Server data sources. It keeps a connection string, opens a new connection on each
 * GetConn call, and runs SQL text through the public cmd field. That field must be assigned, for
 * instance from GetCmd, before ExecuteNonQuery or ExecuteScalar is used.
 */
using System;
using System.Xml.Serialization;
using System.Data.SqlClient;
using RiskLib;

namespace RiskLib.DataSource
{
    public abstract class DBDataSource: AbstractDataSource
    {
        protected string connectionString;

        [XmlIgnore]
        public SqlCommand cmd;

        public DBDataSource(string connString)
        {
            connectionString = connString;
        }

        /// <summary>
        /// The connection is returned open, and the caller owns it and must close it.
        /// </summary>
        public SqlConnection GetConn()
        {
            SqlConnection conn = new SqlConnection(connectionString);
            conn.Open();
            return conn;
        }

        public SqlCommand GetCmd()
        {
            SqlConnection conn = this.GetConn();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            return cmd;
        }

        protected string sql = "";

        public int ExecuteNonQuery(string sqlCmd)
        {
            cmd.CommandText = sqlCmd;
            return cmd.ExecuteNonQuery();
        }

        public Object ExecuteScalar(string sqlCmd)
        {
            cmd.CommandText = sqlCmd;
            return cmd.ExecuteScalar();
        }

    }
}
