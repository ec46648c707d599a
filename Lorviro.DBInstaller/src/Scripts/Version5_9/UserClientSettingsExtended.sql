IF OBJECT_ID(N'dbo.UserClientSettingsExtended', N'U') IS NULL
    CREATE TABLE dbo.UserClientSettingsExtended (UserID nvarchar(256) NOT NULL PRIMARY KEY, GeneralClientSettings nvarchar(max) NULL);
