IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_Items_PermitID_NotZero' AND object_id = OBJECT_ID(N'dbo.Items'))
    CREATE INDEX IX_Items_PermitID_NotZero ON dbo.Items (PermitID) WHERE PermitID <> 0;
