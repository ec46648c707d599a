DELETE FROM dbo.SupplierItems WHERE LinkItemId IS NULL;
GO
ALTER TABLE dbo.SupplierItems ALTER COLUMN LinkItemId int NOT NULL;
