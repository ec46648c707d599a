IF OBJECT_ID(N'dbo.Notifications', N'U') IS NULL
    CREATE TABLE dbo.Notifications (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, UserId nvarchar(256) NOT NULL, ItemID int NULL, Message nvarchar(max) NULL, IsRead bit NOT NULL DEFAULT 0, CreatedDate datetime NOT NULL DEFAULT GETUTCDATE());
IF OBJECT_ID(N'dbo.NotificationComments', N'U') IS NULL
    CREATE TABLE dbo.NotificationComments (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, ItemID int NOT NULL, UserId nvarchar(256) NOT NULL, Comment nvarchar(max) NULL, CreatedDate datetime NOT NULL DEFAULT GETUTCDATE());
IF OBJECT_ID(N'dbo.NotificationCommentsHistory', N'U') IS NULL
    CREATE TABLE dbo.NotificationCommentsHistory (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, CommentId int NOT NULL, BaseFeatureId int NULL, Comment nvarchar(max) NULL, ModifiedDate datetime NOT NULL DEFAULT GETUTCDATE());
