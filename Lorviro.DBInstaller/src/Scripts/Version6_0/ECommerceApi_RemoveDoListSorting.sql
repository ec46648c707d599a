UPDATE dbo.Actions SET DoListSorting = 0 WHERE Name LIKE N'ECommerceApi%';
