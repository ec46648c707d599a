DROP TABLE IF EXISTS dbo.BinariesLog;
