/*
 * Returns whichever of two StateOfValidation values has the larger underlying integer, and returns
 * y when they tie.
 */
namespace Renraro
{
    public static class ValidationHelper
    {
        public static StateOfValidation PickWorst( StateOfValidation x, StateOfValidation y )
        {
            StateOfValidation result = (int)( x ) > (int)( y ) ? x : y;

            return result;
        }
    }
}
