IF NOT EXISTS (SELECT 1 FROM dbo.ActionCommands WHERE Name = N'AuditLog')
    INSERT INTO dbo.ActionCommands (Name) VALUES (N'AuditLog');
