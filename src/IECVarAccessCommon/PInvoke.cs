/*
 * Declares the native controller library's cdecl entry points and the structs it fills, all
 * addressed through IntPtr handles. Create yields an instance handle that Configure, SetLogFile,
 * UploadFile, Connect and Disconnect take. BrowseStart turns that instance into a browse handle,
 * which the Browse* calls take until BrowseFinish. The tests show that Connect fails until
 * Configure has succeeded, and that BrowseStart fails before Connect. The structs carry pointers
 * rather than strings, so callers must read the text from those pointers themselves.
 */
using System;
using System.Runtime.InteropServices;

namespace _3S.ElreVia.IECVarAccessCommon {
    /// <summary>
    /// Entry points of the native controller library. Strings go in as ANSI; the arrays are
    /// filled by the library.
    /// </summary>
    public static class PInvoke {
        /// <summary>
        /// Resolved through the runtime's library probing; the tests point LD_LIBRARY_PATH at the
        /// directory that holds it.
        /// </summary>
        const string Library = "IECVarAccess";

        /// <summary>
        /// Sequential layout, so the field order here must match the native struct exactly: two
        /// pointers, then TypeId, Size and Access.
        /// </summary>
        [StructLayout( LayoutKind.Sequential )]
        public struct SymbolInfo {
            /// <summary>
            /// Holds only the address of the name text, not the text itself, as does TypeNamePtr
            /// below.
            /// </summary>
            public IntPtr SymbolNamePtr;
            public IntPtr TypeNamePtr;
            public uint TypeId;
            public uint Size;
            /// <summary>
            /// Signed here, yet the tests read access back from the reply as a uint, e.g. 1 for
            /// iCounter and 3 for rSpeed.
            /// </summary>
            public int Access;
        }

        /// <summary>
        /// Values points at ValueCount consecutive EnumValue entries; for the Colour enum in the
        /// tests, Size is 2 and ValueCount is 3.
        /// </summary>
        [StructLayout( LayoutKind.Sequential )]
        public struct EnumDescription {
            public IntPtr TypeNamePtr;
            public IntPtr BaseTypePtr;
            public uint Size;
            public uint ValueCount;
            public IntPtr Values;
        }

        /// <summary>
        /// The numeric value of an enum entry, 8 bytes whatever the base type.
        /// </summary>
        [StructLayout( LayoutKind.Explicit, Size = 8 )]
        public struct EnumNumeric {
            /// <summary>
            /// Read whole as a ulong; for Blue=255 in an INT enum the tests expect 255 as an 8-byte
            /// value.
            /// </summary>
            [FieldOffset( 0 )] public ulong ulValue;
        }

        /// <summary>
        /// 16 bytes: the label pointer at 0, the numeric value 8-byte aligned at 8.
        /// </summary>
        [StructLayout( LayoutKind.Explicit, Size = 16 )]
        public struct EnumValue {
            [FieldOffset( 0 )] public IntPtr LabelPtr;
            /// <summary>
            /// A fixed offset of 8 rather than IntPtr.Size keeps the layout at 16 bytes in a 32-bit
            /// process too, where LabelPtr fills only the first 4 bytes.
            /// </summary>
            [FieldOffset( 8 )] public EnumNumeric Numeric;
        }

        /// <summary>
        /// A nonzero result is the instance handle; the tests treat zero as failure.
        /// </summary>
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl )]
        public static extern IntPtr Create();
        /// <summary>
        /// Passing IntPtr.Zero gives ErrorCodes.Unknown in the tests.
        /// </summary>
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl )]
        public static extern ErrorCodes Destroy( IntPtr handle );
        /// <summary>
        /// Takes the INI text itself, not a path to it.
        /// </summary>
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi )]
        public static extern ErrorCodes Configure( IntPtr handle, string ini );
        /// <summary>
        /// After this call, each later call appends a line with its name and result code, failed
        /// calls included.
        /// </summary>
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi )]
        public static extern ErrorCodes SetLogFile( IntPtr handle, string logFile );
        /// <summary>
        /// Copies the controller-side file to the host path; it fails before Connect and when the
        /// source is missing.
        /// </summary>
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi )]
        public static extern ErrorCodes UploadFile( IntPtr handle, string pathPlc, string pathHost );
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl )]
        public static extern ErrorCodes Connect( IntPtr handle );
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl )]
        public static extern ErrorCodes Disconnect( IntPtr handle );

        /// <summary>
        /// The browse instance, or IntPtr.Zero on failure.
        /// </summary>
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl )]
        public static extern IntPtr BrowseStart( IntPtr handle );
        /// <summary>
        /// A zero browse handle gives Unknown.
        /// </summary>
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl )]
        public static extern ErrorCodes BrowseFinish( IntPtr browse );
        /// <summary>
        /// Sizes the arrays for the two calls below, which fill count entries starting at start.
        /// </summary>
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl )]
        public static extern ErrorCodes BrowseGetCount( IntPtr browse, ref uint count );
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl )]
        public static extern ErrorCodes BrowseGetVariables( IntPtr browse, uint start, uint count, [In, Out] IntPtr[] names );
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl )]
        public static extern ErrorCodes BrowseGetVariableInfo( IntPtr browse, uint start, uint count, [In, Out] SymbolInfo[] infos );
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl )]
        public static extern ErrorCodes BrowseGetApplicationCount( IntPtr browse, ref uint count );
        /// <summary>
        /// Returns one name per index through the ref pointer, so callers loop from 0 to the
        /// application count.
        /// </summary>
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl )]
        public static extern ErrorCodes BrowseGetApplicationName( IntPtr browse, uint index, ref IntPtr name );
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl )]
        public static extern ErrorCodes BrowseGetEnumCount( IntPtr browse, ref uint count );
        /// <summary>
        /// Unlike the variable calls, this has no start argument; it fills the first count
        /// descriptions.
        /// </summary>
        [DllImport( Library, CallingConvention = CallingConvention.Cdecl )]
        public static extern ErrorCodes BrowseGetEnumTypeInfos( IntPtr browse, uint count, [In, Out] EnumDescription[] descriptions );
    }
}
