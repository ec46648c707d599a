ALTER TABLE dbo.Users ALTER COLUMN Password nvarchar(500) NULL;
