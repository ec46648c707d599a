IF COL_LENGTH(N'dbo.NotificationCommentsHistory', N'BaseFeatureId') IS NOT NULL
    EXEC sp_rename N'dbo.NotificationCommentsHistory.BaseFeatureId', N'FeatureId', N'COLUMN';
