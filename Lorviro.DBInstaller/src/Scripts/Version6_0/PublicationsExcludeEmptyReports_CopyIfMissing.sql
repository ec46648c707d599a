IF COL_LENGTH(N'dbo.Publications', N'ExcludeEmptyReports') IS NULL
    ALTER TABLE dbo.Publications ADD ExcludeEmptyReports bit NOT NULL CONSTRAINT DF_Publications_ExcludeEmptyReports DEFAULT 0;
