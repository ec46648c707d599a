IF COL_LENGTH(N'dbo.Users', N'OldHashedPassword') IS NULL
    ALTER TABLE dbo.Users ADD OldHashedPassword nvarchar(500) NULL;
