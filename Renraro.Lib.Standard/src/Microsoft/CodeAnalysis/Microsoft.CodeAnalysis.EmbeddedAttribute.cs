using System;

namespace Microsoft.CodeAnalysis
{
  //
  // Sole purpose of EmbeddedAttribute is adding it to assemblies compiled by compilers when certain features, 
  // for example NullableReferenceTypesAttribute, are used. 
  // Since the definition of EmbeddedAttribute may itself be embedded into an assembly (so the assembly is 
  // self-contained), it could conflict with another identical definition, unless all attributes use the same 
  // full name. In order to avoid that, the namespace is fixed.
  // WARNING: Do not rename or change semantics of this type, as it is relied upon by the C# and VB compilers.
  //
  internal sealed class EmbeddedAttribute : Attribute
  {
    /// <summary>
    /// The compiler relies on this type by its exact name and namespace, so it must stay
    /// parameterless and must not be renamed.
    /// </summary>
    public EmbeddedAttribute()
    {
    }
  }
}
