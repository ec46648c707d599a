ALTER TABLE dbo.Binaries ALTER COLUMN Bytes varbinary(max) NULL;
