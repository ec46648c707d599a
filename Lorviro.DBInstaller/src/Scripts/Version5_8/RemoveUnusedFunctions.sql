DROP FUNCTION IF EXISTS dbo.fnGetItemPath, dbo.fnGetSupplierItemPath;
