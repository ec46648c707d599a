IF COL_LENGTH(N'dbo.Notifications', N'JobId') IS NULL
    ALTER TABLE dbo.Notifications ADD JobId uniqueidentifier NULL;
