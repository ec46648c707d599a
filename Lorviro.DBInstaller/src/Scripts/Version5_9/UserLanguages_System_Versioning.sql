IF OBJECTPROPERTY(OBJECT_ID(N'dbo.UserLanguages'), 'TableTemporalType') = 0
    ALTER TABLE dbo.UserLanguages ADD ValidFrom datetime2 GENERATED ALWAYS AS ROW START HIDDEN NOT NULL CONSTRAINT DF_UserLanguages_ValidFrom DEFAULT SYSUTCDATETIME(),
        ValidTo datetime2 GENERATED ALWAYS AS ROW END HIDDEN NOT NULL CONSTRAINT DF_UserLanguages_ValidTo DEFAULT CONVERT(datetime2, '9999-12-31 23:59:59.9999999'),
        PERIOD FOR SYSTEM_TIME (ValidFrom, ValidTo);
GO
IF OBJECTPROPERTY(OBJECT_ID(N'dbo.UserLanguages'), 'TableTemporalType') = 0
    ALTER TABLE dbo.UserLanguages SET (SYSTEM_VERSIONING = ON (HISTORY_TABLE = dbo.UserLanguagesHistory));
