UPDATE dbo.Actions SET DoListSorting = 1 WHERE ActionMap IS NOT NULL;
