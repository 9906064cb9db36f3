/*
 * Runs SQL text or stored procedures over one SqlConnection that the constructor opens and all
 * calls share. Scalar, return-value and no-result calls funnel into RunQuery with an int mode.
 * Table and single-row calls funnel into the DataTable overload, which fills through a
 * SqlDataAdapter. Register.DoRegister must succeed before construction; otherwise no connection is
 * created, and most methods return null or do nothing.
 */
using System;
using Zallavia.Data;

namespace Zallavia.Data
{
    public class DataProvider
    {
        protected String m_dsn;
        protected System.Data.SqlClient.SqlConnection m_cnn;

        public DataProvider(String dsn)
        {
            // When unregistered, the object keeps a null DSN and connection; opening immediately
            // makes a bad DSN fail in the constructor.
            if (!Register.Registered) return;
            m_dsn = dsn;
            m_cnn = new System.Data.SqlClient.SqlConnection(m_dsn);
            m_cnn.Open();
        }

        public Object RunQueryRet(String query, System.Data.CommandType cmtype, String[] names, Object[] values)
        {
            // Mode 1 returns the value a stored procedure sets with RETURN.
            return RunQuery(query, cmtype, names, values, 1);
        }


        public Object RunQuery(String query, System.Data.CommandType cmtype, String[] names, Object[] values,
            bool scalar)
        {
            // true maps to mode 2, ExecuteScalar; false maps to mode 0, which runs the command and
            // yields null.
            var retMode = scalar ? 2 : 0;
            return RunQuery(query, cmtype, names, values, retMode);
        }

        /// <summary>
        /// Mode 1 adds a ReturnValue parameter and returns its value after ExecuteNonQuery; mode 2
        /// returns the first column of the first row; any other mode runs ExecuteNonQuery and
        /// returns null.
        /// </summary>
        public Object RunQuery(String query, System.Data.CommandType cmtype, String[] names, Object[] values, int retMode)
        {
            if (!Register.Registered) return null;
            Object result = null;
            if (m_cnn.State ==
                System.Data.ConnectionState.Closed)
                m_cnn.Open();
            var cmd = new System.Data.SqlClient.SqlCommand(query, m_cnn);
            cmd.CommandType = cmtype;
            // Parameters are added only when both arrays are non-null and equal in length, else
            // none are sent; names are used exactly as given, a null name becomes empty and a null
            // value becomes DBNull.Value.
            if (names != null && values != null && names.Length == values.Length)
                for (var i = 0; i < values.Length; i++)
                    cmd.Parameters.Add(names[i] ?? "", values[i] == null ? DBNull.Value : values[i]);
            if (retMode == 1)
            {
                var rp = new System.Data.SqlClient.SqlParameter();
                rp.ParameterName = StringHelper.DecodeBase64Unicode("");
                rp.Direction = System.Data.ParameterDirection.ReturnValue;
                cmd.Parameters.Add(rp);
                cmd.ExecuteNonQuery();
                // Returns here, so the DBNull conversion below is not applied in this mode.
                return rp.Value;
            }
            else if (retMode == 2)
                result = cmd.ExecuteScalar();
            else
                cmd.ExecuteNonQuery();
            // ExecuteScalar yields DBNull for a SQL NULL and null for no rows; callers see null
            // for both.
            if (result == DBNull.Value) result = null;
            return result;
        }

        public Object RunQuery(String query, String[] names, Object[] values, bool scalar)
        {
            return RunQuery(query, System.Data.CommandType.Text, names, values, scalar);
        }

        public System.Data.DataTable RunQuery(String query, System.Data.CommandType cmtype, String[] names,
            Object[] values)
        {
            if (!Register.Registered) return null;
            var table = new System.Data.DataTable();
            RunQuery(table, query, cmtype, names, values);
            return table;
        }

        public System.Data.DataTable RunQuery(String query, String[] names, Object[] values)
        {
            return RunQuery(query, System.Data.CommandType.Text, names, values);
        }

        public System.Data.DataRow RunQueryR(String query, String[] names, Object[] values)
        {
            return RunQueryR(query, System.Data.CommandType.Text, names, values);
        }
        /// <summary>
        /// Loads the whole result but returns only its first row, or null when there are no rows.
        /// </summary>
        public System.Data.DataRow RunQueryR(String query, System.Data.CommandType cmdtype, String[] names, Object[] values)
        {
            if (!Register.Registered) return null;
            var table = new System.Data.DataTable();
            RunQuery(table, query, cmdtype, names, values);
            if (table.Rows.Count < 1)
                return null;
            return table.Rows[0];
        }

        public void RunQuery(System.Data.DataTable table, String query, String[] names, Object[] values)
        {
            if (!Register.Registered) return;
            RunQuery(table, query, System.Data.CommandType.Text, names, values);
        }

        public void RunQuery(System.Data.DataTable table, String query)
        {
            if (!Register.Registered) return;
            RunQuery(table, query, System.Data.CommandType.Text, null, null);
        }

        public void RunQuery(System.Data.DataTable table, String query, System.Data.CommandType ct, String[] names,
            Object[] values)
        {
            if (!Register.Registered) return;
            // Fill opens the shared connection itself if it is closed and closes it again
            // afterwards.
            var cmd = new System.Data.SqlClient.SqlDataAdapter(query, m_cnn);
            cmd.SelectCommand.CommandType = ct;
            // A name lacking the decoded prefix gets it prepended, so names work with or without
            // it.
            if (names != null && values != null && names.Length == values.Length)
                for (var i = 0; i < values.Length; i++)
                    cmd.SelectCommand.Parameters.Add(
                        (names[i].StartsWith(StringHelper.DecodeBase64Unicode("QAA=")) ? "" : StringHelper.DecodeBase64Unicode("QAA=")) + names[i],
                        values[i] == null ? DBNull.Value : values[i]);
            cmd.Fill(table);
        }

        /// <summary>
        /// Reads the named manifest resource into a buffer of its full length and decodes it with
        /// Encoding.Default.
        /// </summary>
        public String GetResourceSql(System.Reflection.Assembly assmbly, string resName)
        {
            if (!Register.Registered) return null;
            System.IO.Stream s = assmbly.GetManifestResourceStream(resName);
            var data = new byte[s.Length];
            s.Read(data, 0, data.Length);
            s.Close();
            return System.Text.Encoding.Default.GetString(data, 0, data.Length);
        }

        /// <summary>
        /// Points every command the adapter has at the shared connection, so adapters built without
        /// one work here; unlike the query methods, this does not check registration.
        /// </summary>
        public void Fill(System.Data.SqlClient.SqlDataAdapter adp, System.Data.DataTable table)
        {
            if (adp.SelectCommand != null)
                adp.SelectCommand.Connection = m_cnn;
            if (adp.DeleteCommand != null)
                adp.DeleteCommand.Connection = m_cnn;
            if (adp.UpdateCommand != null)
                adp.UpdateCommand.Connection = m_cnn;
            if (adp.InsertCommand != null)
                adp.InsertCommand.Connection = m_cnn;
            adp.Fill(table);
        }

        /// <summary>
        /// Rebinds the commands as Fill does; Update then runs insert, update or delete according
        /// to each row's state.
        /// </summary>
        public void Update(System.Data.SqlClient.SqlDataAdapter adp, System.Data.DataTable table)
        {
            if (adp.SelectCommand != null)
                adp.SelectCommand.Connection = m_cnn;
            if (adp.DeleteCommand != null)
                adp.DeleteCommand.Connection = m_cnn;
            if (adp.UpdateCommand != null)
                adp.UpdateCommand.Connection = m_cnn;
            if (adp.InsertCommand != null)
                adp.InsertCommand.Connection = m_cnn;
            adp.Update(table);
        }

        #region Accessors

        public String DSN
        {
            get { return m_dsn; }
        }

        public System.Data.SqlClient.SqlConnection Connection
        {
            get { return m_cnn; }
        }

        #endregion
    }
}
