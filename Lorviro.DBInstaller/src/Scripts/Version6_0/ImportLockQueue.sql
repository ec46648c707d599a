IF OBJECT_ID(N'dbo.ImportLockQueue', N'U') IS NULL
    CREATE TABLE dbo.ImportLockQueue (Id bigint IDENTITY(1,1) NOT NULL PRIMARY KEY, SessionId bigint NOT NULL, JobId uniqueidentifier NULL, QueuedUtc datetime2 NOT NULL DEFAULT SYSUTCDATETIME());
