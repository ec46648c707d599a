IF COL_LENGTH(N'dbo.MultiFactorAuthenticationCodes', N'OrganizationId') IS NULL
    ALTER TABLE dbo.MultiFactorAuthenticationCodes ADD OrganizationId int NULL;
