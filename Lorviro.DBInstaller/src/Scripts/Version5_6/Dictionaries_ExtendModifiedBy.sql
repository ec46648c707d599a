ALTER TABLE dbo.Dictionaries ALTER COLUMN ModifiedBy nvarchar(256) NULL;
