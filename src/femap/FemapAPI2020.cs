/*
 * Declares late-bound COM interfaces for an element, a global ply and a layup so that C# can drive
 * an external application's automation objects. Because each interface is an IDispatch interface,
 * every member call goes through IDispatch::Invoke using the number in its DispId attribute rather
 * than through a vtable slot. Array-valued data crosses the boundary as VARIANTs, typed here as
 * object, so callers must cast the results. Most methods hand back a zReturnCode that callers read
 * to learn the outcome.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace femap {
    /// <summary>IElem interface</summary>
    [ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("1E6C26FE-F16A-11D4-9450-001083FFF11C")]
    public interface IElem {
        #region Properties
        /// <summary>
        /// Each property repeats its DispId on the getter and the setter, so reads and writes reach
        /// the same dispatch member.
        /// </summary>
        [DispId(10001)]
        int propID { [DispId(10001)] get; [DispId(10001)] set; }
        [DispId(10002)]
        zElementType type { [DispId(10002)] get; [DispId(10002)] set; }
        [DispId(10003)]
        zTopologyType topology { [DispId(10003)] get; [DispId(10003)] set; }
        [DispId(10014)]
        bool RigidInterpolate { [DispId(10014)] get; [DispId(10014)] set; }
        /// <summary>
        /// The C# indexer is published under the name Node, so other .NET languages see it as a
        /// Node property that takes one index argument, dispatched as member 18002.
        /// </summary>
        [IndexerName("Node")]
        [DispId(18002)]
        int this[[In] int nVectorIndex] { [DispId(18002)] [MethodImpl(MethodImplOptions.InternalCall), PreserveSig] get; [DispId(18002)] [MethodImpl(MethodImplOptions.InternalCall), PreserveSig] set; }
        #endregion
        #region Methods
        /// <summary>
        /// The release flag takes two index arguments, and C# cannot declare such a property. It is
        /// therefore exposed as this get_release/set_release method pair, both marked SpecialName
        /// and both bound to DispId 18005.
        /// </summary>
        [DispId(18005)]
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, PreserveSig]
        bool get_release([In] int nRowIndex, [In] int nColIndex);
        [DispId(18005)]
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, PreserveSig]
        void set_release([In] int nRowIndex, [In] int nColIndex, bool p2);
        /// <summary>
        /// Get and Put each take an entity ID and return a zReturnCode rather than an element
        /// object.
        /// </summary>
        [DispId(20000)]
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        zReturnCode Get([In] int entID);
        [DispId(20001)]
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        zReturnCode Put([In] int entID);
        /// <summary>
        /// Each array out parameter comes back as a VARIANT boxed in object, and nodecount is
        /// returned beside them.
        /// </summary>
        [DispId(20002)]
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        zReturnCode GetNodeList([In] int listINDEX, out int nodecount, [Out, MarshalAs(UnmanagedType.Struct)] out object Node, [Out, MarshalAs(UnmanagedType.Struct)] out object face, [Out, MarshalAs(UnmanagedType.Struct)] out object weight, [Out, MarshalAs(UnmanagedType.Struct)] out object dof);
        /// <summary>
        /// Mirrors GetNodeList. It takes the same list index, count and four VARIANT arrays (Node,
        /// face, weight, dof), so values read from GetNodeList can be passed straight back.
        /// </summary>
        [DispId(20003)]
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        zReturnCode PutNodeList([In] int listINDEX, [In] int nodecount, [In, MarshalAs(UnmanagedType.Struct)] object Node, [In, MarshalAs(UnmanagedType.Struct)] object face, [In, MarshalAs(UnmanagedType.Struct)] object weight, [In, MarshalAs(UnmanagedType.Struct)] object dof);
        /// <summary>
        /// Returns fifteen parallel VARIANT arrays plus NumElem for the set given by setID.
        /// </summary>
        [DispId(20004)]
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        zReturnCode GetAllArray([In] int setID, out int NumElem, [Out, MarshalAs(UnmanagedType.Struct)] out object entID, [Out, MarshalAs(UnmanagedType.Struct)] out object propID, [Out, MarshalAs(UnmanagedType.Struct)] out object elemTYPE, [Out, MarshalAs(UnmanagedType.Struct)] out object topology, [Out, MarshalAs(UnmanagedType.Struct)] out object layer, [Out, MarshalAs(UnmanagedType.Struct)] out object color, [Out, MarshalAs(UnmanagedType.Struct)] out object formulation, [Out, MarshalAs(UnmanagedType.Struct)] out object orient, [Out, MarshalAs(UnmanagedType.Struct)] out object offset, [Out, MarshalAs(UnmanagedType.Struct)] out object release, [Out, MarshalAs(UnmanagedType.Struct)] out object orientSET, [Out, MarshalAs(UnmanagedType.Struct)] out object orientID, [Out, MarshalAs(UnmanagedType.Struct)] out object Nodes, [Out, MarshalAs(UnmanagedType.Struct)] out object connectTYPE, [Out, MarshalAs(UnmanagedType.Struct)] out object connectSEG);
        /// <summary>
        /// Takes the same fifteen arrays in the same order as GetAllArray returns them, so a read,
        /// an edit and a write-back can reuse those objects unchanged.
        /// </summary>
        [DispId(20005)]
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        zReturnCode PutAllArray([In] int NumElem, [In, MarshalAs(UnmanagedType.Struct)] object entID, [In, MarshalAs(UnmanagedType.Struct)] object propID, [In, MarshalAs(UnmanagedType.Struct)] object elemTYPE, [In, MarshalAs(UnmanagedType.Struct)] object topology, [In, MarshalAs(UnmanagedType.Struct)] object layer, [In, MarshalAs(UnmanagedType.Struct)] object color, [In, MarshalAs(UnmanagedType.Struct)] object formulation, [In, MarshalAs(UnmanagedType.Struct)] object orient, [In, MarshalAs(UnmanagedType.Struct)] object offset, [In, MarshalAs(UnmanagedType.Struct)] object release, [In, MarshalAs(UnmanagedType.Struct)] object orientSET, [In, MarshalAs(UnmanagedType.Struct)] object orientID, [In, MarshalAs(UnmanagedType.Struct)] object Nodes, [In, MarshalAs(UnmanagedType.Struct)] object connectTYPE, [In, MarshalAs(UnmanagedType.Struct)] object connectSEG);
        /// <summary>
        /// Returns five doubles through out parameters: an average value and one value for each of
        /// four positions, with the zReturnCode as the method's value.
        /// </summary>
        [DispId(20016)]
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        zReturnCode thickness(out double dAvg, out double dAtC1, out double dAtC2, out double dAtC3, out double dAtC4);
        /// <summary>
        /// Widens GetAllArray. It adds an Exist array after entID and appends MaterialOrientType,
        /// MaterialCSys, warpingID and SpringLocation after connectSEG, so code that moves between
        /// the two must shift every later argument.
        /// </summary>
        [DispId(20027)]
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        zReturnCode GetAllArray3([In] int setID, out int NumElem, [Out, MarshalAs(UnmanagedType.Struct)] out object entID, [Out, MarshalAs(UnmanagedType.Struct)] out object Exist, [Out, MarshalAs(UnmanagedType.Struct)] out object propID, [Out, MarshalAs(UnmanagedType.Struct)] out object elemTYPE, [Out, MarshalAs(UnmanagedType.Struct)] out object topology, [Out, MarshalAs(UnmanagedType.Struct)] out object layer, [Out, MarshalAs(UnmanagedType.Struct)] out object color, [Out, MarshalAs(UnmanagedType.Struct)] out object formulation, [Out, MarshalAs(UnmanagedType.Struct)] out object orient, [Out, MarshalAs(UnmanagedType.Struct)] out object offset, [Out, MarshalAs(UnmanagedType.Struct)] out object release, [Out, MarshalAs(UnmanagedType.Struct)] out object orientSET, [Out, MarshalAs(UnmanagedType.Struct)] out object orientID, [Out, MarshalAs(UnmanagedType.Struct)] out object Nodes, [Out, MarshalAs(UnmanagedType.Struct)] out object connectTYPE, [Out, MarshalAs(UnmanagedType.Struct)] out object connectSEG, [Out, MarshalAs(UnmanagedType.Struct)] out object MaterialOrientType, [Out, MarshalAs(UnmanagedType.Struct)] out object MaterialCSys, [Out, MarshalAs(UnmanagedType.Struct)] out object warpingID, [Out, MarshalAs(UnmanagedType.Struct)] out object SpringLocation);
        /// <summary>
        /// Unlike the other methods, this one returns a plain int ID instead of a zReturnCode.
        /// </summary>
        [DispId(29016)]
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        int NextEmptyID();
        #endregion
    } // end interface IElem


    /// <summary>IGlobalPly interface</summary>
    [ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("A09ECE66-9245-409B-9321-A2476AE7D4E7")]
    public interface IGlobalPly {
        #region Properties
        /// <summary>
        /// DispIds belong to their own interface, so the numbers 10000 to 10002 here do not clash
        /// with the same numbers on IElem or ILayup.
        /// </summary>
        [DispId(10000)]
        string title { [DispId(10000)] get; [DispId(10000)] set; }
        [DispId(10001)]
        double thickness { [DispId(10001)] get; [DispId(10001)] set; }
        [DispId(10002)]
        int matlID { [DispId(10002)] get; [DispId(10002)] set; }
        [DispId(17000)]
        int ID { [DispId(17000)] get; [DispId(17000)] set; }
        #endregion
        #region Methods
        [DispId(29004)]
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        zReturnCode Get([In] int nID);
        /// <summary>
        /// Fills two VARIANT arrays of IDs and titles for the range minID to maxID and reports how
        /// many were found in Count.
        /// </summary>
        [DispId(29021)]
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        zReturnCode GetTitleList([In] int minID, [In] int maxID, out int Count, [Out, MarshalAs(UnmanagedType.Struct)] out object listID, [Out, MarshalAs(UnmanagedType.Struct)] out object listTITLE);
        #endregion
    } // end interface IGlobalPly


    /// <summary>ILayup interface</summary>
    [ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("EDB333C3-3711-47A5-A628-33B4B8768F88")]
    public interface ILayup {
        #region Properties
        [DispId(10000)]
        string title { [DispId(10000)] get; [DispId(10000)] set; }
        [DispId(10001)]
        int NumberOfPlys { [DispId(10001)] get; [DispId(10001)] set; }
        /// <summary>
        /// These four ply values are typed as object because they cross the boundary as VARIANTs,
        /// so callers must cast them to arrays after reading.
        /// </summary>
        [DispId(10002)]
        object vthickness { [DispId(10002)] get; [DispId(10002)] set; }
        [DispId(10003)]
        object vangle { [DispId(10003)] get; [DispId(10003)] set; }
        [DispId(10004)]
        object vmatlID { [DispId(10004)] get; [DispId(10004)] set; }
        [DispId(10005)]
        object vglobalply { [DispId(10005)] get; [DispId(10005)] set; }
        [DispId(17000)]
        int ID { [DispId(17000)] get; [DispId(17000)] set; }
        #endregion
        #region Methods
        /// <summary>
        /// Get uses DispId 25004 here but 29004 on IGlobalPly, so the numbers cannot be copied
        /// between these interfaces.
        /// </summary>
        [DispId(25004)]
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        zReturnCode Get([In] int entID);
        /// <summary>
        /// Has the same signature and DispId 29021 as IGlobalPly.GetTitleList, so the same
        /// result-handling code works for both.
        /// </summary>
        [DispId(29021)]
        [MethodImpl(MethodImplOptions.InternalCall), PreserveSig]
        zReturnCode GetTitleList([In] int minID, [In] int maxID, out int Count, [Out, MarshalAs(UnmanagedType.Struct)] out object listID, [Out, MarshalAs(UnmanagedType.Struct)] out object listTITLE);
        #endregion
    } // end interface ILayup
} // end namespace femap
