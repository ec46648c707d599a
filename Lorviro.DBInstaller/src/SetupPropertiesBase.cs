namespace Renraro.Win.Wizard.Controls;

/// <summary>
/// Choices made in the installer wizard that the summary pages describe.
/// </summary>
public abstract class SetupPropertiesBase
{
    public abstract string GetSummary();

    public abstract string GetUpgradeSummary();
}
