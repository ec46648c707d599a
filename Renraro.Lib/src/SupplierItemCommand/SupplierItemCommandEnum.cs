/*
 * Commands on a supplier item: submit, accept, reject, lock and unlock the item, or act on its
 * values.
 */
namespace Renraro.SupplierItemCommand
{
    public enum SupplierItemCommandEnum
    {
        SubmitItem,
        AcceptItem,
        RejectItem,
        LockItem,
        UnlockItem,
        AcceptValues,
        RejectValues,
        IgnoreValues,
        ReopenValues,
    }
}
