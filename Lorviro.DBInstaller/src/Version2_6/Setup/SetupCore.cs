/*
 * Builds a 2.6 database in two steps: the 2.4 setup runs first, then the 2.6 upgrade runs through
 * UpgradeToSelectedVersion. Both are given the same State dictionary.
 */
using System;
using System.Collections;

using Lorviro.DBInstaller.Version2_4.Setup;
using Lorviro.DBInstaller.Version2_6.Upgrade;

namespace Lorviro.DBInstaller.Version2_6.Setup
{
    public class SetupCore : DBSetupBase
    {
        public SetupCore(IDictionary state) : base(state) { }

        public override void Setup(Action<string> updateProgress)
        {
            Version2_4.Setup.SetupCore coreA = new Version2_4.Setup.SetupCore(State);
            coreA.Setup(updateProgress);

            UpgradeCore coreB = new UpgradeCore(State);
            coreB.UpgradeToSelectedVersion(null);
        }
    }
}
