namespace Renraro.Utils
{
    /// <summary>
    /// Implementing this interface is only necessary if a strongly typed clone implementation is wanted.
    /// <para>It removes the need to cast the result from an <see cref="System.ICloneable.Clone"/>, as it would otherwise require and it's kind of the same concept as an ICloneable{out T}</para>
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface ICloneable<T> : System.ICloneable where T : ICloneable<T>
    {
        /// <inheritdoc cref="System.ICloneable.Clone" />
        ///<summary>
        /// A strongly typed clone implementation, removing the need for type casting
        /// <para>A typical implementing class could looks something like this: </para>
        /// <code>
        ///     public class MyClass<br/>
        ///     {<br/>
        ///       public bool MyFirstProperty { get; private set; }<br/>
        ///       public bool MySecondProperty { get; set; }<br/>
        ///  
        ///       public MyClass Clone()<br/>
        ///       {<br/>
        ///         return new MyClass()<br/>
        ///         {<br/>
        ///           MyFirstProperty = this.MyFirstProperty,<br/>
        ///           MySecondProperty = this.MySecondProperty<br/>
        ///         };<br/>
        ///       }<br/>
        ///     }
        /// </code>
        /// </summary>
        new T Clone();
    }
}
