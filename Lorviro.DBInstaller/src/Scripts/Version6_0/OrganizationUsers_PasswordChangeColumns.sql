IF COL_LENGTH(N'dbo.OrganizationUsers', N'PasswordLastChanged') IS NULL
    ALTER TABLE dbo.OrganizationUsers ADD PasswordLastChanged datetime NULL, ChangePasswordRequired bit NOT NULL CONSTRAINT DF_OrganizationUsers_ChangePasswordRequired DEFAULT 0;
