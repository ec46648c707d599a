IF OBJECT_ID(N'dbo.ContentStores', N'U') IS NOT NULL DROP TABLE dbo.ContentStores;
