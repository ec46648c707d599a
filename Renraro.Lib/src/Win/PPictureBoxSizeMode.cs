/*
 * How an image is sized in a picture box: fitted, stretched, or free.
 */
using System.Security.Cryptography;

namespace Renraro.Win
{
    public enum PPictureBoxSizeMode
    {
        Fit,
        FitWidth,
        FitHeight,
        Stretch,
        Free,
    }
}
