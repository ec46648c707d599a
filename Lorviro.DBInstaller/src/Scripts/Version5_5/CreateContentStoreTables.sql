IF OBJECT_ID(N'dbo.ContentStores', N'U') IS NULL
    CREATE TABLE dbo.ContentStores (Id uniqueidentifier NOT NULL PRIMARY KEY, Name nvarchar(100) NOT NULL, Settings nvarchar(max) NULL);
