IF NOT EXISTS (SELECT 1 FROM dbo.ActionCommands WHERE Name = N'SetActionMap')
    INSERT INTO dbo.ActionCommands (Name) VALUES (N'SetActionMap');
