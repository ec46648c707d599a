IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_Specs_ItemID_SpecType' AND object_id = OBJECT_ID(N'dbo.Specs'))
    CREATE INDEX IX_Specs_ItemID_SpecType ON dbo.Specs (ItemID, SpecType);
