/*
 * Carries a changed ClientConfigInfo to event handlers, along with two flags the raiser can set.
 * Both flags start false.
 */
using System.Web.Services;
using System;

namespace Renraro.Admin
{
	public class ConfigInfoChangedEventArgs : EventArgs
	{
		public ConfigInfoChangedEventArgs()
		{
		}

		public ConfigInfoChangedEventArgs(ClientConfigInfo configInfo)
		{
			this.configInfo = configInfo;
		}

		public bool UpdateCurrentHost = false;

		public bool UpdateSesInfo = false;
		private ClientConfigInfo configInfo;

		/// <summary>
		/// Stays null when the parameterless constructor is used.
		/// </summary>
		public ClientConfigInfo ConfigInfo
		{
			get { return configInfo; }
		}
	}
}
