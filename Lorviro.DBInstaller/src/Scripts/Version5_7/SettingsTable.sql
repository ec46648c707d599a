IF OBJECT_ID(N'dbo.Settings', N'U') IS NULL
    CREATE TABLE dbo.Settings (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, EnvironmentId int NULL REFERENCES dbo.EnvironmentDefinitions (ID), Type int NOT NULL, Value nvarchar(max) NULL);
