using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using Zallavia.Data;
using Zallavia.Network.FTP;

namespace Microsoft.Module.Forms
{
    /// <summary>
    /// The program's data module: registration of the libraries and the database behind the windows.
    /// </summary>
    public static class DataModule
    {
        public delegate string CheckProgramIdHandler(string str);

        /// <summary>
        /// Registers the libraries with the key the program's handler gives.
        /// </summary>
        public static void DoRegister(CheckProgramIdHandler handler)
        {
            Register.DoRegister(handler(""));
        }

        /// <summary>
        /// The database connection string, from the setting "RadioERP" in the program's config.
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings["RadioERP"];
                return setting == null ? "" : setting.ConnectionString;
            }
        }

        /// <summary>
        /// Checks the user name and password against the Character table. When they match an active user,
        /// that user becomes UserState and the server configuration and the tables are loaded. While the
        /// libraries are unregistered the data provider answers nothing, so every login is refused.
        /// </summary>
        public static bool Login(string userName, string password)
        {
            DataProvider provider = new DataProvider(ConnectionString);
            DataRow row = provider.RunQueryR(
                "SELECT Id, UserName, IsProductionManager, IsPlayManager, IsSystemAdmin, AllowedSpace, ProductionGroup FROM Character WHERE UserName = @UserName AND Password = @Password AND Active = 1",
                new string[] { "@UserName", "@Password" }, new object[] { userName, password });
            if (row == null)
                return false;
            UserState = new UserState
            {
                Id = (long)row["Id"], UserName = (string)row["UserName"], IsProductionManager = (bool)row["IsProductionManager"],
                IsPlayManager = (bool)row["IsPlayManager"], IsSystemAdmin = (bool)row["IsSystemAdmin"], AllowedSpace = (int)row["AllowedSpace"]
            };
            ProductionGroupText = (string)row["ProductionGroup"];
            LoadServerConfig();
            Load();
            return true;
        }

        /// <summary>The folder the program runs from.</summary>
        public static string ExecPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>The names of this station and of the organisation it belongs to, and the logged-on user's production group.</summary>
        public static string LocalUnitName = "";
        public static string BaseUnitName = "";
        public static string ProductionGroupText = "";

        /// <summary>The playout's delay, from the user's settings.</summary>
        public static int PlayOutDelay;

        /// <summary>The server configuration: the managers, the media and live folders, and the FTP space each user may use (GB).</summary>
        public static long ProductionManagerId;
        public static long PlayoutManagerId;
        public static long ArchiveManagerId;
        public static long SyncManagerId;
        public static long SystemAdminId;
        public static string MediaPath = "";
        public static string LivePath = "";
        public static int UserFTPLimit = 10;

        private static readonly string[] serverConfigColumns = { "ProductionManagerId", "PlayoutManagerId", "ArchiveManagerId", "SyncManagerId", "SystemAdminId",
            "MediaPath", "Host", "FtpUserName", "FtpPassword", "LocalUnitName", "UserFTPLimit", "LivePath" };

        /// <summary>Reads the server configuration (one row) and the base unit's name.</summary>
        public static void LoadServerConfig()
        {
            DataRow row = new DataProvider(ConnectionString).RunQueryR("SELECT " + string.Join(", ", serverConfigColumns) + ", BaseUnitName FROM ServerConfig", null, null);
            if (row == null)
                return;
            ProductionManagerId = (long)row["ProductionManagerId"];
            PlayoutManagerId = (long)row["PlayoutManagerId"];
            ArchiveManagerId = (long)row["ArchiveManagerId"];
            SyncManagerId = (long)row["SyncManagerId"];
            SystemAdminId = (long)row["SystemAdminId"];
            MediaPath = (string)row["MediaPath"];
            Host = (string)row["Host"];
            FtpUserName = (string)row["FtpUserName"];
            FtpPassword = (string)row["FtpPassword"];
            LocalUnitName = (string)row["LocalUnitName"];
            UserFTPLimit = (int)row["UserFTPLimit"];
            LivePath = (string)row["LivePath"];
            BaseUnitName = (string)row["BaseUnitName"];
        }

        /// <summary>
        /// Stores the server configuration; an empty FTP user, password or unit name keeps the stored one.
        /// Takes effect here only when the database took it.
        /// </summary>
        public static void SaveServerConfig(long productionManagerId, long playoutManagerId, long archiveManagerId, long syncManagerId, long systemAdminId,
            string mediaPath, string host, string ftpUserName, string ftpPassword, string localUnitName, long userFTPLimit, string livePath)
        {
            object[] values = { productionManagerId, playoutManagerId, archiveManagerId, syncManagerId, systemAdminId, mediaPath, host, ftpUserName, ftpPassword, localUnitName, (int)userFTPLimit, livePath };
            string[] sets = Array.ConvertAll(serverConfigColumns, c => c == "FtpUserName" || c == "FtpPassword" || c == "LocalUnitName"
                ? c + " = COALESCE(NULLIF(@" + c + ", ''), " + c + ")" : c + " = @" + c);
            if (!Execute("UPDATE ServerConfig SET " + string.Join(", ", sets), Array.ConvertAll(serverConfigColumns, c => "@" + c), values))
            {
                ShowMessage("The database did not take the change.", "Not saved", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            LoadServerConfig();
        }

        /// <summary>The user's window settings (an XML document), or null when there are none.</summary>
        public static string GetCharacterSettings(long id)
        {
            return (string)new DataProvider(ConnectionString).RunQuery("SELECT Settings FROM Character WHERE Id = @Id", new[] { "@Id" }, new object[] { id }, true);
        }

        public static void SetCharacterSettings(long id, string settings)
        {
            Execute("UPDATE Character SET Settings = @Settings WHERE Id = @Id", new[] { "@Settings", "@Id" }, new object[] { settings, id });
        }

        /// <summary>Shows the program's about box.</summary>
        public static void ShowAboutus()
        {
            using (Galrovel.Common.Dialogs.AboutDialog about = new Galrovel.Common.Dialogs.AboutDialog())
            {
                about.SoftwareName = "Radio_ERP";
                about.PackageVersion = typeof(DataModule).Assembly.GetName().Version.ToString();
                about.ShowDialog(null);
            }
        }

        /// <summary>The tables the windows show; see Load.</summary>
        public static ModuleData the = new ModuleData();

        /// <summary>The logged-on character.</summary>
        public static UserState UserState = new UserState();

        /// <summary>The FTP server of the users' folders (host, or host:port), and the account the program uses there.</summary>
        public static string Host = "";
        public static string FtpUserName = "";
        public static string FtpPassword = "";

        /// <summary>Fills the tables from the database, after a login it accepted.</summary>
        public static void Load()
        {
            DataProvider provider = new DataProvider(ConnectionString);
            foreach (DataTable table in the.@global.Tables)
            {
                string[] columns = new string[table.Columns.Count];
                for (int i = 0; i < columns.Length; i++)
                    columns[i] = table.Columns[i].ColumnName;
                table.Clear();
                provider.RunQuery(table, "SELECT " + string.Join(", ", columns) + " FROM " + table.TableName);
            }
        }

        /// <summary>
        /// Runs a statement with its parameters; true when it changed a row. While the libraries are
        /// unregistered nothing runs and the answer is false.
        /// </summary>
        public static bool Execute(string sql, string[] names, object[] values)
        {
            object count = new DataProvider(ConnectionString).RunQuery(sql + "; SELECT @@ROWCOUNT", CommandType.Text, names, values, true);
            return count != null && Convert.ToInt32(count) > 0;
        }

        /// <summary>Runs an INSERT with its parameters; the new row's Id, or 0 when nothing was stored.</summary>
        public static long Insert(string sql, string[] names, object[] values)
        {
            object id = new DataProvider(ConnectionString).RunQuery(sql + "; SELECT CAST(SCOPE_IDENTITY() AS bigint)", CommandType.Text, names, values, true);
            return id == null ? 0 : Convert.ToInt64(id);
        }

        /// <summary>
        /// Ends the grid's edit before a Save: a new row the user hasn't filled (it holds what a new
        /// row starts with) stays pending, any other row is committed.
        /// </summary>
        public static void EndEdit(DataGridView grid)
        {
            grid.EndEdit();
            BindingManagerBase rows = grid.BindingContext[grid.DataSource];
            DataRowView current = rows.Position < 0 ? null : rows.Current as DataRowView;
            if (current == null || !current.IsNew || !IsBlank(current.Row))
                rows.EndCurrentEdit();
        }

        /// <summary>
        /// A view whose AddNew hands back the new row still pending while the user hasn't filled it,
        /// rather than committing it and starting another.
        /// </summary>
        public class EditView : DataView
        {
            private DataRowView pending;

            public EditView(DataTable table, string rowFilter, string sort) : base(table, rowFilter, sort, DataViewRowState.CurrentRows)
            {
            }

            public override DataRowView AddNew()
            {
                if (pending == null || !pending.IsNew || !IsBlank(pending.Row))
                    pending = base.AddNew();
                return pending;
            }
        }

        private static bool IsBlank(DataRow row)
        {
            DataRow blank = row.Table.NewRow();
            foreach (DataColumn column in row.Table.Columns)
                if (!column.AutoIncrement && !Equals(row[column], blank[column]))
                    return false;
            return true;
        }

        /// <summary>
        /// Writes the table's added, changed and deleted rows to its database table, the values as
        /// parameters; a row the database takes is accepted (an added one gets its Id). Says so and
        /// answers false when a row was not taken; that row stays as it is.
        /// </summary>
        public static bool Save(DataTable table)
        {
            string[] columns = new string[table.Columns.Count - 1];
            for (int i = 0; i < columns.Length; i++)
                columns[i] = table.Columns[i + 1].ColumnName;
            string[] names = Array.ConvertAll(columns, c => "@" + c);
            string[] sets = Array.ConvertAll(columns, c => c + " = @" + c);
            bool allSaved = true;
            foreach (DataRow row in table.Select("", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent | DataViewRowState.Deleted))
            {
                bool saved;
                try
                {
                    if (row.RowState == DataRowState.Deleted)
                    {
                        saved = Execute("DELETE FROM " + table.TableName + " WHERE Id = @Id", new[] { "@Id" }, new object[] { row["Id", DataRowVersion.Original] });
                    }
                    else
                    {
                        object[] values = Array.ConvertAll(columns, c => row[c]);
                        if (row.RowState == DataRowState.Added)
                        {
                            long id = Insert("INSERT INTO " + table.TableName + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", names) + ")", names, values);
                            saved = id != 0;
                            if (saved)
                                row["Id"] = id;
                        }
                        else
                        {
                            saved = Execute("UPDATE " + table.TableName + " SET " + string.Join(", ", sets) + " WHERE Id = @Id",
                                new List<string>(names) { "@Id" }.ToArray(), new List<object>(values) { row["Id"] }.ToArray());
                        }
                    }
                }
                catch (Exception)
                {
                    // A row the provider refuses with an error is not taken either.
                    saved = false;
                }
                if (saved)
                    row.AcceptChanges();
                allSaved &= saved;
            }
            if (!allSaved)
                ShowMessage("The database did not take the change.", "Not saved", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return allSaved;
        }

        public static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        /// <summary>A client of the FTP server at Host, logged in when type is Login; progress reports the transfers.</summary>
        public static FTPClient CreateFTP(FTPEventHandler progress, InitializeType type)
        {
            string[] hostAndPort = Host.Split(':');
            return new FTPClient(hostAndPort[0], hostAndPort.Length > 1 ? int.Parse(hostAndPort[1]) : 21, FtpUserName, FtpPassword, type);
        }

        /// <summary>The logged-on character's folder on the FTP server, as the main window names it for the space check.</summary>
        public static string UserFolder
        {
            get { return f.t("XABVAHMAZQByAHMAXAA=") + UserState.Id; }
        }
    }
}
