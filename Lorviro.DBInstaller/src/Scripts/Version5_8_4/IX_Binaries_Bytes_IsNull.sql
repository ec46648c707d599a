IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_Binaries_Bytes_IsNull' AND object_id = OBJECT_ID(N'dbo.Binaries'))
    CREATE INDEX IX_Binaries_Bytes_IsNull ON dbo.Binaries (BinaryID) WHERE Bytes IS NULL;
