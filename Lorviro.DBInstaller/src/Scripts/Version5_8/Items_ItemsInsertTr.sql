CREATE OR ALTER TRIGGER dbo.ItemsInsertTr ON dbo.Items AFTER INSERT AS
SET NOCOUNT ON;
UPDATE dbo.CacheInfo SET LastChanged = GETUTCDATE() WHERE Name = N'ItemsStatistics';
