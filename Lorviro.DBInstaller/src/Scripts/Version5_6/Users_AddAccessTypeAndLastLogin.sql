IF COL_LENGTH(N'dbo.Users', N'AccessType') IS NULL
    ALTER TABLE dbo.Users ADD AccessType int NOT NULL CONSTRAINT DF_Users_AccessType DEFAULT 0, LastLogin datetime NULL;
