IF COL_LENGTH(N'dbo.Organizations', N'CanImport') IS NULL
    ALTER TABLE dbo.Organizations ADD CanImport bit NOT NULL CONSTRAINT DF_Organizations_CanImport DEFAULT 0;
