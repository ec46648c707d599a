IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_SpecsIx_SpecType' AND object_id = OBJECT_ID(N'dbo.SpecsIx'))
    CREATE INDEX IX_SpecsIx_SpecType ON dbo.SpecsIx (SpecType);
