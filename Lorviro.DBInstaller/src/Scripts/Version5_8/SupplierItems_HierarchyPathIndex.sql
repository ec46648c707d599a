IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_SupplierItems_HierarchyPath' AND object_id = OBJECT_ID(N'dbo.SupplierItems'))
    CREATE INDEX IX_SupplierItems_HierarchyPath ON dbo.SupplierItems (HierarchyPath);
