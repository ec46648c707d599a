IF OBJECT_ID(N'dbo.UserAttributes', N'U') IS NULL
    CREATE TABLE dbo.UserAttributes (UserID nvarchar(256) NOT NULL REFERENCES dbo.Users (Id) ON DELETE CASCADE, Name nvarchar(100) NOT NULL, Value nvarchar(max) NULL, PRIMARY KEY (UserID, Name));
