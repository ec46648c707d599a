CREATE OR ALTER TRIGGER dbo.ItemsDeleteTr ON dbo.Items AFTER DELETE AS
SET NOCOUNT ON;
DELETE C FROM dbo.NotificationComments C JOIN deleted D ON D.ID = C.ItemID;
