UPDATE U SET U.AccessType = 0 FROM dbo.Users U WHERE U.AccessType = 2 AND U.IsADUser = 1;
