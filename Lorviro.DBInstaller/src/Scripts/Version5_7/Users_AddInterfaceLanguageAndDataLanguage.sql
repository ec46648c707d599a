IF COL_LENGTH(N'dbo.Users', N'InterfaceLanguage') IS NULL
    ALTER TABLE dbo.Users ADD InterfaceLanguage nvarchar(10) NULL, DataLanguage nvarchar(10) NULL;
