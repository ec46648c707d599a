IF NOT EXISTS (SELECT 1 FROM dbo.ActionCommands WHERE Name = N'ImportMappingSet')
    INSERT INTO dbo.ActionCommands (Name) VALUES (N'ImportMappingSet');
