IF OBJECT_ID(N'dbo.SupplierItems', N'U') IS NULL
    CREATE TABLE dbo.SupplierItems (ID int IDENTITY(1,1) NOT NULL PRIMARY KEY, CompanyId int NOT NULL, LinkItemId int NULL, ParentID int NOT NULL DEFAULT 0, PermitID int NOT NULL DEFAULT 0, BaseType int NOT NULL DEFAULT 0, Name nvarchar(255) NULL);
IF OBJECT_ID(N'dbo.SupplierPortalMailTemplates', N'U') IS NULL
    CREATE TABLE dbo.SupplierPortalMailTemplates (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, CompanyId int NOT NULL, Name nvarchar(100) NOT NULL, Subject nvarchar(255) NULL, Body nvarchar(max) NULL);
