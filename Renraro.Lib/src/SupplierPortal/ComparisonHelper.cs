/*
 * Compares two values, treating two nulls as equal and one null as unequal. It raises
 * SupplierPortalComparisonException when the values differ or have different runtime types.
 */
namespace Renraro.SupplierPortal
{
    public static class ComparisonHelper
    {

        public static void ThrowIfValuesAreNotEqual<T>(T x, T y)
        {
            if (!equals(x, y))
            {
                // Two nulls count as equal, so at least one side is non-null here.
                var valuesTypeName = x != null ? x.GetType().Name : y.GetType().Name;
                throw new SupplierPortalComparisonException(string.Format("Values compared are not the same. {0} differs: '{1}' vs. '{2}' )", valuesTypeName, x, y));
            }
        }

        public static bool equals(object x, object y)
        {
            if (x == null && y == null)
            {
                return true;
            }
            else if ((x != null && y == null) || (x == null && y != null))
            {
                return false;
            }
            else
            {
                // Runtime types are compared first, so a boxed int against a boxed long throws
                // instead of returning false.
                if (x.GetType() != y.GetType())
                {
                    throw new SupplierPortalComparisonException(string.Format("Values are not of the same type. '{0}' vs '{1}'", x.GetType(), y.GetType()));
                }

                return x.Equals(y);
            }
        }
    }
}
