/*
 * Static helpers that read one column as text, returning null for a missing row or a database
 * NULL.
 */
using System;
using Zallavia.Data;

namespace Zallavia.Data
{
    public class Utility
    {
        static Utility()
        {
        }

        public static String GetItemValue(System.Data.DataTable table, String field, Object value)
        {
            // Rows.Find looks the value up by the table's primary key, so the table must define
            // one.
            var row = table.Rows.Find(value);
            if (row == null || row.IsNull(field)) return null;
            return row[field].ToString();
        }

        public static String GetFieldValue(System.Data.DataRow row, String field)
        {
            if (row == null || row.IsNull(field)) return null;
            return row[field].ToString();
        }
    }
}
