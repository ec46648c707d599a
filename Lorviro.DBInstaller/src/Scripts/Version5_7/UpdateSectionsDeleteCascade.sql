IF OBJECT_ID(N'dbo.FK_SectionSearches_Sections', N'F') IS NOT NULL
    ALTER TABLE dbo.SectionSearches DROP CONSTRAINT FK_SectionSearches_Sections;
GO
ALTER TABLE dbo.SectionSearches ADD CONSTRAINT FK_SectionSearches_Sections FOREIGN KEY (SectionId) REFERENCES dbo.Sections (ID) ON DELETE CASCADE;
