IF COL_LENGTH(N'dbo.SearchMembers', N'Scope') IS NOT NULL
    ALTER TABLE dbo.SearchMembers DROP COLUMN Scope;
