using System;
using System.Collections.Generic;

namespace Renraro.Model
{
	public enum RemoteOrigin
	{
		Deployment,
		Smtp
	}

	/// <summary>
	/// The connection text of a remote connection for one environment.
	/// </summary>
	public class RemoteConnectionInfo
	{
		public string ConnectionInfo { get; set; }
		public int? EnvironmentId { get; set; }
	}

	/// <summary>
	/// A connection to an outside service (e.g. an SMTP server), with one info per environment.
	/// </summary>
	public class RemoteConnection
	{
		public RemoteConnection(Guid? id, Guid deploymentId, RemoteOrigin type, string name, string connectionInfo, List<RemoteConnectionInfo> remoteConnectionInfos,
			string createdBy, DateTime? created, string modifiedBy, DateTime? modified)
		{
			ID = id;
			DeploymentId = deploymentId;
			Type = type;
			Name = name;
			ConnectionInfo = connectionInfo;
			RemoteConnectionInfos = remoteConnectionInfos;
			CreatedBy = createdBy;
			Created = created;
			ModifiedBy = modifiedBy;
			Modified = modified;
		}

		public Guid? ID { get; set; }
		public Guid DeploymentId { get; }
		public RemoteOrigin Type { get; }
		public string Name { get; }
		public string ConnectionInfo { get; }
		public List<RemoteConnectionInfo> RemoteConnectionInfos { get; }
		public string CreatedBy { get; }
		public DateTime? Created { get; }
		public string ModifiedBy { get; }
		public DateTime? Modified { get; }
	}
}
