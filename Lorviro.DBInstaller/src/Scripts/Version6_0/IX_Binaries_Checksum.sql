IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_Binaries_Checksum' AND object_id = OBJECT_ID(N'dbo.Binaries'))
    CREATE INDEX IX_Binaries_Checksum ON dbo.Binaries ([CheckSum]);
