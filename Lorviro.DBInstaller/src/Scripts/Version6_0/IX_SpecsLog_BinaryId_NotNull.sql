IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_SpecsLog_BinaryId_NotNull' AND object_id = OBJECT_ID(N'dbo.SpecsLog'))
    CREATE INDEX IX_SpecsLog_BinaryId_NotNull ON dbo.SpecsLog (BinaryID) WHERE BinaryID IS NOT NULL;
