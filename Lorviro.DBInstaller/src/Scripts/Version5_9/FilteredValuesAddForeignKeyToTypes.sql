IF OBJECT_ID(N'dbo.FK_FilteredValues_Types', N'F') IS NULL
    ALTER TABLE dbo.FilteredValues ADD CONSTRAINT FK_FilteredValues_Types FOREIGN KEY (TypeID) REFERENCES dbo.Types (ID) ON DELETE CASCADE;
