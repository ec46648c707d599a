ENABLE TRIGGER dbo.ItemsDeleted_LogTr ON dbo.Items;
