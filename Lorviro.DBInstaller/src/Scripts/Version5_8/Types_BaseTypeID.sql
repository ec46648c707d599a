IF COL_LENGTH(N'dbo.Types', N'BaseTypeID') IS NULL
    ALTER TABLE dbo.Types ADD BaseTypeID int NULL;
