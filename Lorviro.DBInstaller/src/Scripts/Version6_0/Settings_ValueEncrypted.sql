IF COL_LENGTH(N'dbo.Settings', N'ValueEncrypted') IS NULL
    ALTER TABLE dbo.Settings ADD ValueEncrypted bit NOT NULL CONSTRAINT DF_Settings_ValueEncrypted DEFAULT 0;
