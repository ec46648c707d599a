IF OBJECT_ID(N'dbo.StandardItemsImporterSessionIdSequence', N'SO') IS NULL
    CREATE SEQUENCE dbo.StandardItemsImporterSessionIdSequence AS bigint START WITH 1 INCREMENT BY 1;
