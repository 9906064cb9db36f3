-- The Radio_ERP database (SQL Server): the tables DataModule reads and writes.
CREATE TABLE Character (
    Id bigint IDENTITY(1,1) PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    UserName nvarchar(50) NOT NULL UNIQUE,
    Password nvarchar(50) NOT NULL DEFAULT '',
    IsProductionManager bit NOT NULL DEFAULT 0,
    IsPlayManager bit NOT NULL DEFAULT 0,
    IsSystemAdmin bit NOT NULL DEFAULT 0,
    AllowedSpace int NOT NULL DEFAULT 1,
    Active bit NOT NULL DEFAULT 1,
    ProductionGroup nvarchar(100) NOT NULL DEFAULT '',
    Settings nvarchar(max) NULL
);

-- One row: the managers, folders, FTP server and account, and the unit names.
CREATE TABLE ServerConfig (
    ProductionManagerId bigint NOT NULL,
    PlayoutManagerId bigint NOT NULL,
    ArchiveManagerId bigint NOT NULL,
    SyncManagerId bigint NOT NULL,
    SystemAdminId bigint NOT NULL,
    MediaPath nvarchar(260) NOT NULL,
    Host nvarchar(100) NOT NULL,
    FtpUserName nvarchar(50) NOT NULL,
    FtpPassword nvarchar(50) NOT NULL,
    LocalUnitName nvarchar(100) NOT NULL,
    BaseUnitName nvarchar(100) NOT NULL,
    UserFTPLimit int NOT NULL,
    LivePath nvarchar(260) NOT NULL
);

CREATE TABLE Program (
    Id bigint IDENTITY(1,1) PRIMARY KEY,
    Title nvarchar(200) NOT NULL,
    ProducerId bigint NOT NULL REFERENCES Character(Id),
    Suspended bit NOT NULL DEFAULT 0
);

-- Mode: 0 master, 1 production, 2 live. Duration in minutes.
CREATE TABLE Schedule (
    Id bigint IDENTITY(1,1) PRIMARY KEY,
    ProgramId bigint NOT NULL REFERENCES Program(Id),
    StartTime datetime NOT NULL,
    Duration int NOT NULL,
    Mode int NOT NULL DEFAULT 0
);

CREATE TABLE Archive (
    Id bigint IDENTITY(1,1) PRIMARY KEY,
    ProgramId bigint NOT NULL REFERENCES Program(Id),
    Title nvarchar(200) NOT NULL,
    FileName nvarchar(260) NOT NULL,
    ArchivedAt datetime NOT NULL
);

CREATE TABLE Message (
    Id bigint IDENTITY(1,1) PRIMARY KEY,
    SenderId bigint NOT NULL REFERENCES Character(Id),
    ReceiverId bigint NOT NULL REFERENCES Character(Id),
    Subject nvarchar(200) NOT NULL,
    Body nvarchar(max) NOT NULL,
    SentAt datetime NOT NULL,
    IsRead bit NOT NULL DEFAULT 0
);

-- A work file of a character; FileName is its name in the character's FTP folder.
CREATE TABLE WorkFile (
    Id bigint IDENTITY(1,1) PRIMARY KEY,
    CharacterId bigint NOT NULL REFERENCES Character(Id),
    Title nvarchar(200) NOT NULL,
    FileName nvarchar(260) NOT NULL
);

-- The first administrator (user name admin, password admin: change it after the first login), who makes the
-- other users, and the one ServerConfig row, naming that user as each manager until the configuration is saved.
DECLARE @admin bigint;
INSERT INTO Character (Name, UserName, Password, IsProductionManager, IsPlayManager, IsSystemAdmin)
    VALUES (N'Administrator', N'admin', N'admin', 1, 1, 1);
SET @admin = SCOPE_IDENTITY();
INSERT INTO ServerConfig (ProductionManagerId, PlayoutManagerId, ArchiveManagerId, SyncManagerId, SystemAdminId, MediaPath,
    Host, FtpUserName, FtpPassword, LocalUnitName, BaseUnitName, UserFTPLimit, LivePath)
    VALUES (@admin, @admin, @admin, @admin, @admin, N'', N'localhost', N'', N'', N'', N'', 1, N'');
