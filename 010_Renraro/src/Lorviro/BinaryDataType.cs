namespace Lorviro
{
    public enum BinaryDataType
    {
        /// <summary>
        /// Fixed numeric codes; changing them breaks already stored values.
        /// </summary>
        Image = 5,

        File = 6
    }


}
