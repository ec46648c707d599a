ALTER TABLE dbo.SupplierPortalMailTemplates ALTER COLUMN CompanyId int NULL;
