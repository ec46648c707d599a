using System;

namespace Lorviro.DBInstaller.Dialogs.Setup
{
    /// <summary>
    /// Last setup page: shows the setup summary and warnings, and Next creates the database.
    /// </summary>
    public class SetupSummary : SummaryPage
    {
        protected override string Banner => APP.WIZARDSETUPBANNER;

        protected override string GetSummary(DatabaseProperties dbProps) => dbProps.GetSummary();

        protected override void Run(DBSetupBase setup, Action<string> updateProgress, Version version) => setup.MasterSetup(updateProgress, version);
    }
}
