IF COL_LENGTH(N'dbo.Users', N'LastLogon') IS NOT NULL
    ALTER TABLE dbo.Users DROP COLUMN LastLogon;
