IF OBJECT_ID(N'dbo.OrganizationUserAttributes', N'U') IS NULL
    CREATE TABLE dbo.OrganizationUserAttributes (OrganizationUserId int NOT NULL, Name nvarchar(100) NOT NULL, Value nvarchar(max) NULL, PRIMARY KEY (OrganizationUserId, Name));
