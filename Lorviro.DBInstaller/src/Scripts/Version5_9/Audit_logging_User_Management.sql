IF OBJECT_ID(N'dbo.Auditlog', N'U') IS NULL
    CREATE TABLE dbo.Auditlog (Id bigint IDENTITY(1,1) NOT NULL PRIMARY KEY, TimestampUtc datetime2 NOT NULL DEFAULT SYSUTCDATETIME(), UserId nvarchar(256) NULL, Action nvarchar(100) NOT NULL, Details nvarchar(max) NULL);
