/*
 * Fetches the handle's enum type descriptions in one native call, into an array sized by a prior
 * count call, then writes them after an OK code. The reply holds the count, then for each enum its
 * type name, base type name, size and a counted list of label/value pairs. If either native call
 * fails, the reply is just its error code.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using IECVarAccessCommon = _3S.ElreVia.IECVarAccessCommon;

namespace IECVarAccessBrowsingProxy {
    class BrowseGetEnumTypeInfosCommand : HandleCommandBase {
        internal BrowseGetEnumTypeInfosCommand(BinaryReader br) : base(br) { }
        internal override void Execute(BinaryWriter bw, ExecutionContext context) {
            uint uiCount = 0;
            var result = IECVarAccessCommon.PInvoke.BrowseGetEnumCount(_handle, ref uiCount);
            if (result == IECVarAccessCommon.ErrorCodes.OK) {

                //Compose Response
                var enumDesc = new IECVarAccessCommon.PInvoke.EnumDescription[uiCount];
                result = IECVarAccessCommon.PInvoke.BrowseGetEnumTypeInfos(_handle, uiCount, enumDesc);
                if (result == IECVarAccessCommon.ErrorCodes.OK) {
                    WriteResult(bw, IECVarAccessCommon.ErrorCodes.OK);
                    bw.Write(uiCount);
                    foreach (var description in enumDesc) {
                        bw.Write(Marshal.PtrToStringAnsi(description.TypeNamePtr)); //NameStrings as ANSI (ISO-8859-1)
                        bw.Write(Marshal.PtrToStringAnsi(description.BaseTypePtr)); //NameStrings as ANSI (ISO-8859-1) 
                        bw.Write(description.Size);
                        WriteEnumValues(bw, description.ValueCount, description.Values);
                    }
                    return;
                }
                WriteResult(bw, result);
                return;
            }
            WriteResult(bw, result);
        }

        /// <summary>
        /// Values points at unmanaged memory holding ValueCount EnumValue structs back to back.
        /// Element i is read at Values + i * Marshal.SizeOf(EnumValue), so index 2 sits two struct
        /// sizes past the start.
        /// </summary>
        void WriteEnumValues(BinaryWriter bw, UInt32 uiCount, IntPtr enumValuePtr)
        {
            bw.Write(uiCount);

            int structSize = Marshal.SizeOf(typeof(IECVarAccessCommon.PInvoke.EnumValue));
            for (int counter = 0; counter < uiCount; counter++)
            {
                IECVarAccessCommon.PInvoke.EnumValue enumValue = Marshal.PtrToStructure<IECVarAccessCommon.PInvoke.EnumValue>( IntPtr.Add(enumValuePtr, counter * structSize) );

                bw.Write(Marshal.PtrToStringAnsi(enumValue.LabelPtr));  //NameStrings as ANSI (ISO-8859-1)
                // Only the ulValue member of Numeric is sent for each label.
                bw.Write(enumValue.Numeric.ulValue);
            }
        }
    }
}
