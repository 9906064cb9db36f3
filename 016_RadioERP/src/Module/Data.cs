using System;
using System.Data;

namespace Microsoft.Module.Forms
{
    /// <summary>
    /// The tables the windows show, loaded from the database by DataModule.Load: the characters
    /// (users), programs and their schedule, the archive, messages and work files.
    /// </summary>
    public class GlobalData : DataSet
    {
        public readonly DataTable Character = Table("Character", "Id", typeof(long), "Name", typeof(string), "UserName", typeof(string),
            "IsProductionManager", typeof(bool), "IsPlayManager", typeof(bool), "IsSystemAdmin", typeof(bool), "AllowedSpace", typeof(int), "Active", typeof(bool));
        public readonly DataTable Program = Table("Program", "Id", typeof(long), "Title", typeof(string), "ProducerId", typeof(long), "Suspended", typeof(bool));
        public readonly DataTable Schedule = Table("Schedule", "Id", typeof(long), "ProgramId", typeof(long), "StartTime", typeof(DateTime),
            "Duration", typeof(int), "Mode", typeof(int));
        public readonly DataTable Archive = Table("Archive", "Id", typeof(long), "ProgramId", typeof(long), "Title", typeof(string),
            "FileName", typeof(string), "ArchivedAt", typeof(DateTime));
        public readonly DataTable Message = Table("Message", "Id", typeof(long), "SenderId", typeof(long), "ReceiverId", typeof(long),
            "Subject", typeof(string), "Body", typeof(string), "SentAt", typeof(DateTime), "IsRead", typeof(bool));
        public readonly DataTable WorkFile = Table("WorkFile", "Id", typeof(long), "CharacterId", typeof(long), "Title", typeof(string),
            "FileName", typeof(string));

        public GlobalData()
        {
            DataSetName = "global";
            Tables.AddRange(new[] { Character, Program, Schedule, Archive, Message, WorkFile });
            // New rows take the schema's defaults: each bit 0 but Active, one GB of FTP space, the master mode.
            foreach (DataTable table in Tables)
                foreach (DataColumn column in table.Columns)
                    if (column.DataType == typeof(bool))
                        column.DefaultValue = false;
            Character.Columns["Active"].DefaultValue = true;
            Character.Columns["AllowedSpace"].DefaultValue = 1;
            Schedule.Columns["Mode"].DefaultValue = 0;
        }

        private static DataTable Table(string name, params object[] columns)
        {
            DataTable table = new DataTable(name);
            for (int i = 0; i < columns.Length; i += 2)
                table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
            // Rows added here get negative ids until the database gives theirs.
            table.Columns[0].AutoIncrement = true;
            table.Columns[0].AutoIncrementSeed = -1;
            table.Columns[0].AutoIncrementStep = -1;
            table.PrimaryKey = new[] { table.Columns[0] };
            return table;
        }
    }

    /// <summary>The data the program holds: DataModule.the.@global.</summary>
    public class ModuleData
    {
        public GlobalData @global = new GlobalData();
    }

    /// <summary>The logged-on character (user): who, the roles, and the FTP space in use and allowed (GB).</summary>
    public class UserState
    {
        public long Id;
        public string UserName;
        public bool IsProductionManager;
        public bool IsPlayManager;
        public bool IsSystemAdmin;
        public ulong UsedSpace;
        public int AllowedSpace;
    }

    /// <summary>A character (user).</summary>
    public class Character
    {
        public long Id;
        public string Name;
    }

    /// <summary>A work file of a character: a title and the file's name in the character's FTP folder.</summary>
    public class File
    {
        public long Id;
        public string Title;
        public string FileName;
    }

    /// <summary>A program's slice of the day's running order.</summary>
    public class ProgramSlice
    {
        public long Id;
        public string Title;
        public DateTime StartTime;
    }
}
