IF COL_LENGTH(N'dbo.ImportLog', N'JobId') IS NULL
    ALTER TABLE dbo.ImportLog ADD JobId uniqueidentifier NULL;
IF COL_LENGTH(N'dbo.ExportLog', N'JobId') IS NULL
    ALTER TABLE dbo.ExportLog ADD JobId uniqueidentifier NULL;
