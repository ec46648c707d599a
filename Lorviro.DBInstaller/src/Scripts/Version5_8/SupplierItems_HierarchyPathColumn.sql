IF COL_LENGTH(N'dbo.SupplierItems', N'HierarchyPath') IS NULL
    ALTER TABLE dbo.SupplierItems ADD HierarchyPath nvarchar(900) NULL;
