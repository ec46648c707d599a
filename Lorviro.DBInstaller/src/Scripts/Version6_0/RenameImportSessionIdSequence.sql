IF OBJECT_ID(N'dbo.StandardItemsImporterSessionIdSequence', N'SO') IS NOT NULL
    EXEC sp_rename N'dbo.StandardItemsImporterSessionIdSequence', N'ImportSessionIdSequence';
