IF COL_LENGTH(N'dbo.BinaryData', N'Width') IS NULL
    ALTER TABLE dbo.BinaryData ADD Width int NULL, Height int NULL;
