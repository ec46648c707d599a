/*
 * Declares COM interop views of Word's Tables collection and its application object. Each member
 * is bound to its COM dispatch ID, strings are marshalled as BSTR and objects as COM interface
 * pointers. Only the members declared here can be called through these interfaces.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace Microsoft.Office.Interop.Word
{
    [ComImport]
    [Guid("0002094D-0000-0000-C000-000000000046")]
    [DefaultMember("Item")]
    public interface Tables : IEnumerable
    {
        /// <summary>
        /// AddOld has no managed body; the call goes through COM at dispatch ID 4, and the Range is
        /// passed in as an interface pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Table AddOld([MarshalAs(UnmanagedType.Interface), In] Range Range, [In] int NumRows, [In] int NumColumns);
    }

    [ComImport]
    [Guid("00020970-0000-0000-C000-000000000046")]
    [DefaultMember("Name")]
    public interface _Application
    {
        /// <summary>
        /// Dispatch ID 0 makes Name the default member, which matches the DefaultMember attribute
        /// on the interface.
        /// </summary>
        [DispId(0)]
        string Name {[DispId(0)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(3)]
        Document ActiveDocument {[DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(5)]
        Selection Selection {[DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
