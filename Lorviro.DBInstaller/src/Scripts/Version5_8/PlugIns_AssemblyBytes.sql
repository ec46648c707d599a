ALTER TABLE dbo.PlugIns ALTER COLUMN AssemblyBytes varbinary(max) NULL;
