IF COL_LENGTH(N'dbo.AiValueGenerationTemplates', N'Name') IS NULL
    ALTER TABLE dbo.AiValueGenerationTemplates ADD Name nvarchar(100) NULL;
