namespace Lorviro.DBInstaller;

/// <summary>
/// The trigger groups DBSetupBase.IsLoggingTriggersEnabled can check.
/// </summary>
public enum LoggingTrigger
{
    ItemsAndSpecs,
    Binaries,
    ItemTriggers
}
