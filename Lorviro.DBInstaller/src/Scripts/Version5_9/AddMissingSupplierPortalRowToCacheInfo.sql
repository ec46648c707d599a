IF NOT EXISTS (SELECT 1 FROM dbo.CacheInfo WHERE Name = N'SupplierPortal')
    INSERT INTO dbo.CacheInfo (Name, LastChanged) VALUES (N'SupplierPortal', GETUTCDATE());
