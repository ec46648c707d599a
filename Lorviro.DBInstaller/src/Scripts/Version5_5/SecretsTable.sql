IF OBJECT_ID(N'dbo.Secrets', N'U') IS NULL
    CREATE TABLE dbo.Secrets (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, EnvironmentId int NULL, Name nvarchar(100) NOT NULL, Value nvarchar(max) NULL);
