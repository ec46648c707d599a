IF NOT EXISTS (SELECT 1 FROM dbo.CacheInfo WHERE Name = N'ItemsStatistics')
    INSERT INTO dbo.CacheInfo (Name, LastChanged) VALUES (N'ItemsStatistics', GETUTCDATE());
