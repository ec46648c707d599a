IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_ImportLog_JobId' AND object_id = OBJECT_ID(N'dbo.ImportLog'))
    CREATE INDEX IX_ImportLog_JobId ON dbo.ImportLog (JobId);
IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_ExportLog_JobId' AND object_id = OBJECT_ID(N'dbo.ExportLog'))
    CREATE INDEX IX_ExportLog_JobId ON dbo.ExportLog (JobId);
