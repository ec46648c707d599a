/*
 * Typed clone contract: extends System.ICloneable and hides its object-returning Clone with one
 * returning T.
 */
using System;

namespace Renraro.Utils
{
    public interface ICloneable<T> : ICloneable where T : ICloneable<T>
    {
        new T Clone();
    }
}
