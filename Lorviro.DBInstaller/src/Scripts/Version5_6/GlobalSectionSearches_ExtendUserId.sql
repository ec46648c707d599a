ALTER TABLE dbo.GlobalSectionSearches ALTER COLUMN UserId nvarchar(256) NULL;
