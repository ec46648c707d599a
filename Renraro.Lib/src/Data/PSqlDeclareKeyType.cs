/*
 * Chooses the type of a declared key: int or unique identifier.
 */
namespace Renraro.Data
{
    public enum PSqlDeclareKeyType
    {
        Int,
        UniqueIdentifier
    }
}
