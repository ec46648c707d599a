IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = N'UX_RemoteConnections_DeploymentId_Name')
    CREATE UNIQUE INDEX UX_RemoteConnections_DeploymentId_Name ON dbo.RemoteConnections (DeploymentId, Name);
