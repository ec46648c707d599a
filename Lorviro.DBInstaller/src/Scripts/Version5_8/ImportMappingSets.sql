IF OBJECT_ID(N'dbo.ImportMappingSets', N'U') IS NULL
    CREATE TABLE dbo.ImportMappingSets (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Name nvarchar(100) NOT NULL, Mappings nvarchar(max) NULL, Settings nvarchar(max) NULL);
