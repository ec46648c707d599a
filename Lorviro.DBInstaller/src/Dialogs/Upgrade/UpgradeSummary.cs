using System;

namespace Lorviro.DBInstaller.Dialogs.Upgrade
{
    /// <summary>
    /// Last upgrade page: shows the upgrade summary and warnings, and Next upgrades the database.
    /// </summary>
    public class UpgradeSummary : SummaryPage
    {
        protected override string Banner => APP.WIZARDUPGRADEBANNER;

        protected override string GetSummary(DatabaseProperties dbProps) => dbProps.GetUpgradeSummary();

        protected override void Run(DBSetupBase setup, Action<string> updateProgress, Version version) => setup.MasterUpgrade(updateProgress, version);
    }
}
