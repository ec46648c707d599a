IF COL_LENGTH(N'dbo.OrganizationUsers', N'InterfaceLanguage') IS NULL
    ALTER TABLE dbo.OrganizationUsers ADD InterfaceLanguage nvarchar(10) NULL, DataLanguage nvarchar(10) NULL;
