IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_SpecsIx_ItemID' AND object_id = OBJECT_ID(N'dbo.SpecsIx'))
    CREATE INDEX IX_SpecsIx_ItemID ON dbo.SpecsIx (ItemID);
