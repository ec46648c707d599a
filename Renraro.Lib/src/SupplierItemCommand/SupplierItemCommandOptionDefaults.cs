/*
 * Holds the default locked-item handling, LetCommandProcess, as a static read-only property.
 */
using Renraro.Model.ImporterSupplierItems;

namespace Renraro.SupplierItemCommand;
public class SupplierItemCommandOptionDefaults {
    public static LockedItemHandling LockedItemHandling { get; } = LockedItemHandling.LetCommandProcess;
}
