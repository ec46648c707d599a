IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_Items_ParentID_BaseType' AND object_id = OBJECT_ID(N'dbo.Items'))
    CREATE INDEX IX_Items_ParentID_BaseType ON dbo.Items (ParentID, BaseType);
