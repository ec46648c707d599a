IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_BinaryData_SessionId' AND object_id = OBJECT_ID(N'dbo.BinaryData'))
    CREATE INDEX IX_BinaryData_SessionId ON dbo.BinaryData (SessionId);
