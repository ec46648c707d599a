IF OBJECT_ID(N'dbo.NotificationSettings', N'U') IS NULL
    CREATE TABLE dbo.NotificationSettings (UserId nvarchar(256) NOT NULL PRIMARY KEY, Settings nvarchar(max) NULL);
