IF COL_LENGTH(N'dbo.UserLanguages', N'Order') IS NULL
    ALTER TABLE dbo.UserLanguages ADD [Order] int NULL;
