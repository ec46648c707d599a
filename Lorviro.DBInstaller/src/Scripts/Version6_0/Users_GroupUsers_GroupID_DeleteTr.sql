CREATE OR ALTER TRIGGER dbo.Users_GroupUsers_GroupID_DeleteTr ON dbo.Users AFTER DELETE AS
SET NOCOUNT ON;
DELETE G FROM dbo.GroupUsers G JOIN deleted D ON D.Id = G.GroupID;
