IF NOT EXISTS (SELECT 1 FROM dbo.ActionCommands WHERE Name = N'ImportFeatureData')
    INSERT INTO dbo.ActionCommands (Name) VALUES (N'ImportFeatureData');
