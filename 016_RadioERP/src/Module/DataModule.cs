using System;
using System.Configuration;
using System.Data;
using Zallavia.Data;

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
        /// Checks the user name and password against the Character table; true when they match an active user.
        /// While the libraries are unregistered the data provider answers nothing, so every login is refused.
        /// </summary>
        public static bool Login(string userName, string password)
        {
            DataProvider provider = new DataProvider(ConnectionString);
            DataRow row = provider.RunQueryR(
                "SELECT Id FROM Character WHERE UserName = @UserName AND Password = @Password AND Active = 1",
                new string[] { "@UserName", "@Password" }, new object[] { userName, password });
            return row != null;
        }
    }
}
