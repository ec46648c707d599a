IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_SpecsLog_IncludingAll' AND object_id = OBJECT_ID(N'dbo.SpecsLog'))
    CREATE INDEX IX_SpecsLog_IncludingAll ON dbo.SpecsLog (ItemID, LogDate) INCLUDE (SpecType, Language, BinaryID, LogKind);
