IF COL_LENGTH(N'dbo.Languages', N'Order') IS NULL
    ALTER TABLE dbo.Languages ADD [Order] int NULL;
