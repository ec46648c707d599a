/*
 * Holds nullability flag bytes that the compiler emits for nullable reference annotations. The
 * attribute is declared here so the assembly carries its own copy.
 */
namespace System.Runtime.CompilerServices
{
  /// <summary>
  /// Indicates the <see cref="NullableAttribute"/>.
  /// <para>Source: </para>
  /// <para>https://github.com/dotnet/roslyn/blob/f29aeed338a127699d6a23a3c8030deb37a7ea94/src/Compilers/CSharp/Portable/Symbols/Attributes/AttributeDescription.cs#L141</para>
  /// <para>Source: </para>
  /// <para>https://github.com/dotnet/roslyn/blob/f29aeed338a127699d6a23a3c8030deb37a7ea94/src/Compilers/Core/Portable/MetadataReader/PEModule.cs#L56</para>
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.GenericParameter | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue,
                  AllowMultiple = false, Inherited = false)]
  internal sealed partial class NullableAttribute : Attribute
  {
    /// <summary>
    /// Either constructor fills this field. The single-byte form wraps its argument in a
    /// one-element array.
    /// </summary>
    public readonly byte[] NullableFlags;

    public NullableAttribute(byte a)
    {
      NullableFlags = new byte[] { a };
    }
    public NullableAttribute(byte[] a)
    {
      // The caller's array reference is stored as passed, so later changes to that array show
      // here. A null argument leaves the field null.
      NullableFlags = a;
    }
  }
}
