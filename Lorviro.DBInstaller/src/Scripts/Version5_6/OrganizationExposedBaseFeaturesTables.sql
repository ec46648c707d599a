IF OBJECT_ID(N'dbo.OrganizationExposedBaseFeatures', N'U') IS NULL
    CREATE TABLE dbo.OrganizationExposedBaseFeatures (OrganizationId int NOT NULL, BaseFeatureId int NOT NULL, PRIMARY KEY (OrganizationId, BaseFeatureId));
