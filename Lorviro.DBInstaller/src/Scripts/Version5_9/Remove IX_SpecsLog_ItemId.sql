DROP INDEX IF EXISTS IX_SpecsLog_ItemId ON dbo.SpecsLog;
