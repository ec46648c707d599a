IF COL_LENGTH(N'dbo.Organizations', N'DefaultWorkMode') IS NULL
    ALTER TABLE dbo.Organizations ADD DefaultWorkMode int NOT NULL CONSTRAINT DF_Organizations_DefaultWorkMode DEFAULT 0;
