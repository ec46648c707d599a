IF COL_LENGTH(N'dbo.Companies', N'Name') IS NULL
    ALTER TABLE dbo.Companies ADD Name nvarchar(255) NULL, Logo varbinary(max) NULL;
