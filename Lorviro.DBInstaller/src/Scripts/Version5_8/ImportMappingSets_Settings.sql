ALTER TABLE dbo.ImportMappingSets ALTER COLUMN Settings nvarchar(max) NULL;
