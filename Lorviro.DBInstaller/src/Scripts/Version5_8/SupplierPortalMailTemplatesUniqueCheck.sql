IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'UX_SupplierPortalMailTemplates_CompanyId_Name')
    CREATE UNIQUE INDEX UX_SupplierPortalMailTemplates_CompanyId_Name ON dbo.SupplierPortalMailTemplates (CompanyId, Name);
