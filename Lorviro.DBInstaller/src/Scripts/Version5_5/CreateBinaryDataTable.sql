IF OBJECT_ID(N'dbo.BinaryData', N'U') IS NULL
    CREATE TABLE dbo.BinaryData (Id bigint IDENTITY(1,1) NOT NULL PRIMARY KEY, SessionId bigint NOT NULL, Bytes varbinary(max) NULL, CreatedDate datetime NOT NULL DEFAULT GETUTCDATE());
