/*
 * Direction of flow: to the left or to the right.
 */
namespace Renraro.Win.Forms
{
    public enum Flow
    {
        Left,
        Right
    }
}
