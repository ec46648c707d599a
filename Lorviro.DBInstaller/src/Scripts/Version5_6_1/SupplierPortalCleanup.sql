DELETE FROM dbo.SupplierItems WHERE LinkItemId IS NOT NULL AND LinkItemId NOT IN (SELECT ID FROM dbo.Items);
