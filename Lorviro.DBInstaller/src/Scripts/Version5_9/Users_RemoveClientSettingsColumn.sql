IF COL_LENGTH(N'dbo.Users', N'ClientSettings') IS NOT NULL
    ALTER TABLE dbo.Users DROP COLUMN ClientSettings;
