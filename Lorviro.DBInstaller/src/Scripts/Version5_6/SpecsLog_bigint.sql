ALTER TABLE dbo.SpecsLog ALTER COLUMN BinaryID bigint NULL;
