IF NOT EXISTS (SELECT 1 FROM dbo.Users WHERE Id = N'ServiceAccount')
    INSERT INTO dbo.Users (Id, IsGroup) VALUES (N'ServiceAccount', 0);
