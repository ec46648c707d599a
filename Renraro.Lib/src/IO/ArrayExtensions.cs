namespace Renraro.IO
{
    internal static class ArrayExtensions
    {
        /// <summary>
        /// Reads an optional per-column setting: false when the array is null or has no such index.
        /// </summary>
        public static bool TryGetValue<T>(this T[] array, int index, out T value)
        {
            bool found = array != null && index >= 0 && index < array.Length;
            value = found ? array[index] : default(T);
            return found;
        }
    }
}
