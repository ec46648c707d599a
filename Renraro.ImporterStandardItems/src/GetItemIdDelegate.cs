/*
 * Declares a callback that maps an ImportValue to an integer item id.
 */
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterStandardItems
{
    public delegate int GetItemIdDelegate(ImportValue importValue);
}
