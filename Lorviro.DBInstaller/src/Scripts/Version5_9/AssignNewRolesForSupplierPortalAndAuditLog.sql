INSERT INTO dbo.UserRoles (UserID, RoleName)
SELECT U.Id, N'SupplierPortal' FROM dbo.Users U
WHERE U.Id IN (N'Admins', N'SuperUsers') AND NOT EXISTS (SELECT 1 FROM dbo.UserRoles R WHERE R.UserID = U.Id AND R.RoleName = N'SupplierPortal');
INSERT INTO dbo.UserRoles (UserID, RoleName)
SELECT U.Id, N'AuditLog' FROM dbo.Users U
WHERE U.Id IN (N'Admins', N'SuperUsers') AND NOT EXISTS (SELECT 1 FROM dbo.UserRoles R WHERE R.UserID = U.Id AND R.RoleName = N'AuditLog');
