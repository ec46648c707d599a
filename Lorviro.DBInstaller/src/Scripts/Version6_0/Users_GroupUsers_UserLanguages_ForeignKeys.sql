IF OBJECT_ID(N'dbo.FK_GroupUsers_Users', N'F') IS NULL
    ALTER TABLE dbo.GroupUsers ADD CONSTRAINT FK_GroupUsers_Users FOREIGN KEY (UserID) REFERENCES dbo.Users (Id) ON DELETE CASCADE;
IF OBJECT_ID(N'dbo.FK_UserLanguages_Users', N'F') IS NULL
    ALTER TABLE dbo.UserLanguages ADD CONSTRAINT FK_UserLanguages_Users FOREIGN KEY (UserID) REFERENCES dbo.Users (Id) ON DELETE CASCADE;
