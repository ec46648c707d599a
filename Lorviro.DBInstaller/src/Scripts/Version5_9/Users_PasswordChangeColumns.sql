IF COL_LENGTH(N'dbo.Users', N'PasswordLastChanged') IS NULL
    ALTER TABLE dbo.Users ADD PasswordLastChanged datetime NULL, ChangePasswordRequired bit NOT NULL CONSTRAINT DF_Users_ChangePasswordRequired DEFAULT 0;
