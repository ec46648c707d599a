DROP INDEX IF EXISTS IX_Items_BaseType ON dbo.Items;
CREATE INDEX IX_Items_BaseType ON dbo.Items (BaseType) INCLUDE (ParentID, PermitID);
