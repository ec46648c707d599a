ALTER TABLE dbo.Dictionaries ALTER COLUMN Bytes varbinary(max) NULL;
