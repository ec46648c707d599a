IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_Binaries_VariantID_BinaryID' AND object_id = OBJECT_ID(N'dbo.Binaries'))
    CREATE INDEX IX_Binaries_VariantID_BinaryID ON dbo.Binaries (VariantID, BinaryID);
