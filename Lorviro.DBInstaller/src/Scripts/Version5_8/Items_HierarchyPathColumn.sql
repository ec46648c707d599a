IF COL_LENGTH(N'dbo.Items', N'HierarchyPath') IS NULL
    ALTER TABLE dbo.Items ADD HierarchyPath nvarchar(900) NULL;
