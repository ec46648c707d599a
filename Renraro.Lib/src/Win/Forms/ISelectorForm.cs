/*
 * Selects an item given its current value, or fetches a value where a named field equals one
 * given.
 */
namespace Renraro.Win.Forms
{
    public interface ISelectorForm
    {
        object SelectItem(string getName, object currentValue);
        object GetValue(string getName, string whereName, object whereNameEquals);
    }
}
