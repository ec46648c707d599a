IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_Specs_ModifiedDate' AND object_id = OBJECT_ID(N'dbo.Specs'))
    CREATE INDEX IX_Specs_ModifiedDate ON dbo.Specs (ModifiedDate);
