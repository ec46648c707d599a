ALTER TABLE dbo.Settings ALTER COLUMN Value nvarchar(max) NULL;
