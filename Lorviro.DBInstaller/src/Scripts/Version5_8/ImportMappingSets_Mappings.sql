ALTER TABLE dbo.ImportMappingSets ALTER COLUMN Mappings nvarchar(max) NULL;
