namespace Lorviro
{
    public enum BinaryDataType
    {
        /// <summary>
        /// Fixed numeric codes; changing them breaks already stored values.
        /// </summary>
        Image = 5,

        File = 6,

        /// <summary>
        /// Any digital asset, image or file (the default of an asset download).
        /// </summary>
        Digital = 7
    }


}
