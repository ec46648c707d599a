using System;
using System.Collections;
using Lorviro.DBInstaller.Version3_5.Upgrade;

namespace Lorviro.DBInstaller.Version3_5.Setup
{
	public class SetupCore : DBSetupBase
	{
		/// <summary>
		/// Creates a new V 3.5 database.
		/// </summary>
		/// <param name="state"></param>
		public SetupCore(IDictionary state)
			: base(state)
		{
		}

		public override void Setup(Action<string> updateProgress)
		{
			// The full 2.4 setup, data included, runs first; the 3.5 upgrade then applies to that
			// database.
			new Version2_4.Setup.SetupCore(State).Setup(updateProgress);

			//V3.5 Upgrade alles
			var upgradeCore = new UpgradeCore(State);
			upgradeCore.UpgradeToSelectedVersion(null);
		}
	}
}
