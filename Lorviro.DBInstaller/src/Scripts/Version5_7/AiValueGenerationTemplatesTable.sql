IF OBJECT_ID(N'dbo.AiValueGenerationTemplates', N'U') IS NULL
    CREATE TABLE dbo.AiValueGenerationTemplates (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Template nvarchar(max) NOT NULL, CreatedDate datetime NOT NULL DEFAULT GETUTCDATE());
