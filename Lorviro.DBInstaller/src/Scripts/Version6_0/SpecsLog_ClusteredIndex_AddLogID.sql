DROP INDEX IF EXISTS CIX_SpecsLog ON dbo.SpecsLog;
CREATE CLUSTERED INDEX CIX_SpecsLog ON dbo.SpecsLog (LogDate, LogID);
