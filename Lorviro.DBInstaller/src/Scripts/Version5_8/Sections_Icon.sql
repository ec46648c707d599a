ALTER TABLE dbo.Sections ALTER COLUMN Icon varbinary(max) NULL;
