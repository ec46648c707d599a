IF COL_LENGTH(N'dbo.OrganizationUsers', N'CanImport') IS NULL
    ALTER TABLE dbo.OrganizationUsers ADD CanImport bit NOT NULL CONSTRAINT DF_OrganizationUsers_CanImport DEFAULT 0;
