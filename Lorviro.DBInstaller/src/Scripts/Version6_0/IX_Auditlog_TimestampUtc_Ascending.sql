IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'IX_Auditlog_TimestampUtc_Ascending' AND object_id = OBJECT_ID(N'dbo.Auditlog'))
    CREATE INDEX IX_Auditlog_TimestampUtc_Ascending ON dbo.Auditlog (TimestampUtc ASC);
