/*
 * Whether tree conversion also adds nodes whose parent is missing.
 */
namespace Renraro.Tree;

public enum TreeConvertMode
{
    Normal,
    AddNodesWithMissingParent
}
