IF COL_LENGTH(N'dbo.Channels', N'Data') IS NULL
    ALTER TABLE dbo.Channels ADD Data nvarchar(max) NULL;
