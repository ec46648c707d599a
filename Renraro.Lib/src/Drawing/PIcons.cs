/*
 * Asks the Windows shell for file information and icons through SHGetFileInfo, mainly to get the
 * icon for a file type from its extension. getFileInfo builds the flag word: it always asks for
 * the display name, type name, icon location and icon, and adds the caller's size and style bits.
 * GetFileTypeInfo adds SHGFI_USEFILEATTRIBUTES so that only the extension matters. GetFileTypeIcon
 * copies the returned icon into a managed Icon and then releases the shell's handle.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace Renraro.Drawing
{
    public static class PIcons
    {
        /// <summary>
        /// The field order and fixed string lengths mirror the shell's SHFILEINFO layout, so
        /// reordering or resizing them breaks marshalling.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct SHFileInfo
        {
            /// <summary>
            /// The shell fills in this icon handle when SHGFI_ICON is requested, and whoever
            /// receives it must release it with DestroyIcon.
            /// </summary>
            internal nint hIcon;
            public int iIcon;
            public int dwAttributes;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }
        [DllImport("Shell32.dll")]
        private static extern int SHGetFileInfo(string path, uint fileAttributes, out SHFileInfo psfi, uint fileInfo, uint flags);

        private const uint SHGFI_ICON = 0x000000100;     // get icon
        private const uint SHGFI_DISPLAYNAME = 0x000000200;     // get display name
        private const uint SHGFI_TYPENAME = 0x000000400;     // get type name
        private const uint SHGFI_ATTRIBUTES = 0x000000800;     // get attributes
        private const uint SHGFI_ICONLOCATION = 0x000001000;     // get icon location
        private const uint SHGFI_EXETYPE = 0x000002000;     // return exe type
        private const uint SHGFI_SYSICONINDEX = 0x000004000;     // get system icon index
        internal const uint SHGFI_LINKOVERLAY = 0x000008000;     // put a link overlay on icon
        internal const uint SHGFI_SELECTED = 0x000010000;     // show icon in selected state
        private const uint SHGFI_ATTR_SPECIFIED = 0x000020000;     // get only specified attributes
        internal const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
        internal const uint SHGFI_SMALLICON = 0x000000001;     // get small icon
        internal const uint SHGFI_OPENICON = 0x000000002;     // get open icon
        internal const uint SHGFI_SHELLICONSIZE = 0x000000004;     // get shell size icon
        private const uint SHGFI_PIDL = 0x000000008;     // pszPath is a pidl
        private const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;     // use passed dwFileAttribute
        private const uint GETALL = SHGFI_DISPLAYNAME | SHGFI_TYPENAME | SHGFI_ICONLOCATION | SHGFI_ICON;

        [DllImport("User32.dll")]
        internal static extern nint DestroyIcon(nint hIcon);
        [DllImport("Shell32.dll", EntryPoint = "ExtractIconExW", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int extractIconEx(string sFile, int iIndex, out nint piLargeVersion, out nint piSmallVersion, int amountIcons);

        const int MAX_PATH = 260;


        private static SHFileInfo getFileInfo(string path, IconSize iconSize, IconStyles iconStyle, uint orFlags)
        {
            SHFileInfo shinfo = new SHFileInfo();
            // IconSize and IconStyles values are cast and OR'd in as raw shell flag bits.
            uint flags = GETALL | (uint)iconSize | (uint)iconStyle | orFlags;

            int cbFileInfo = Marshal.SizeOf<SHFileInfo>();

            // cbFileInfo tells the shell how large the struct buffer is; the return value is not
            // inspected, so callers see only the struct.
            int ret = SHGetFileInfo(path, 0, out shinfo, (uint)cbFileInfo, flags);

            return shinfo;
        }


        internal static SHFileInfo GetFileInfo(string path, IconSize iconSize, IconStyles iconStyle)
        {
            return getFileInfo(path, iconSize, iconStyle, 0);
        }


        internal static SHFileInfo GetFileTypeInfo(string fileExtension, IconSize iconSize, IconStyles iconStyle)
        {
            // Example: "txt" becomes ".txt", while "file.txt" and ".txt" pass unchanged because
            // any dot counts.
            if (fileExtension.LastIndexOf('.') == -1)
            {
                fileExtension = "." + fileExtension;
            }

            // With SHGFI_USEFILEATTRIBUTES the shell answers from the name alone, so no file with
            // that name needs to exist.
            return getFileInfo(fileExtension, iconSize, iconStyle, SHGFI_USEFILEATTRIBUTES);
        }

        public static Icon GetFileTypeIcon(string fileExtension, IconSize iconSize, IconStyles iconStyle)
        {
            SHFileInfo info = GetFileTypeInfo(fileExtension, iconSize, iconStyle);
            try
            {
                // Icon.FromHandle does not take ownership, so Clone makes an independent icon
                // before the finally block destroys the shell's handle; the caller owns the
                // returned Icon and disposes it.
                return (Icon)System.Drawing.Icon.FromHandle(info.hIcon).Clone();
            }
            finally
            {
                DestroyIcon(info.hIcon);
            }
        }

        public static Icon GetFileTypeIcon(string fileExtension, IconSize iconSize)
        {
            return GetFileTypeIcon(fileExtension, iconSize, IconStyles.None);
        }
    }
}
