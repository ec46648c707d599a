DELETE FROM dbo.UserRoles WHERE RoleName IN (N'ImportSortOrder', N'ExportSortOrder');
