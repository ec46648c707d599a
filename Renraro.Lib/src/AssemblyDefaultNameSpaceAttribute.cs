/*
 * Assembly-level attribute that carries a default namespace string, set once by the constructor
 * and read through DefaultNameSpace.
 */
using System;
using System.Reflection;

namespace Renraro
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AssemblyDefaultNameSpaceAttribute : Attribute
    {
        public string DefaultNameSpace { get; } = "";

        public AssemblyDefaultNameSpaceAttribute(string defaultNameSpace)
        {
            DefaultNameSpace = defaultNameSpace;
        }
    }
}
