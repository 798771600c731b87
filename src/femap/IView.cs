/*
 * Declares a late-bound COM view interface. The runtime forwards each member to a server object
 * through IDispatch, choosing the call by its DispId. Plain settings are read-write properties.
 * Parameterized settings are one indexer plus get_/set_ method pairs. Actions are methods that
 * return a zReturnCode, which the caller should check instead of relying on an exception. The
 * values these members read and write live in the server object behind the interface, not in any
 * .NET field.
 */
namespace femap
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid names the interface to COM and must match the server's. InterfaceIsIDispatch sends
    /// every call through IDispatch::Invoke, so member order here has no effect, but every DispId
    /// must match the one the server expects.
    /// </summary>
    [ComImport, Guid("037BFA00-F86C-11D4-9458-001083FFF11C"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IView
    {
        /// <summary>
        /// Getter and setter share one DispId because IDispatch tells a read from a write by invoke
        /// flag, not by ID. The enum crosses as its underlying integer value.
        /// </summary>
        [DispId(0x2710)]
        zViewMode Mode { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2710)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2710)] set; }

        [DispId(0x2712)]
        zDeformedFormat Deformed { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2712)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2712)] set; }

        [DispId(0x2713)]
        zContourFormat Contour { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2713)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2713)] set; }
    
        [DispId(0x2715)]
        double Magnification { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2715)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2715)] set; }

        /// <summary>
        /// The bool crosses the dispatch call as a COM boolean and is turned back into a .NET bool
        /// on return.
        /// </summary>
        [DispId(0x271d)]
        bool WindowEraseBack { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x271d)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x271d)] set; }
    
        [DispId(0x271e)]
        zColor WindowBackColor { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x271e)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x271e)] set; }

        [DispId(0x2729)]
        int Group { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2729)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2729)] set; }

        [DispId(0x272a)]
        int OutputSet { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x272a)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x272a)] set; }

        [DispId(0x272d)]
        int DeformData { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x272d)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x272d)] set; }

        [DispId(0x272e)]
        int ContourData { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x272e)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x272e)] set; }

        [DispId(0x273a)]
        double DeformedRelScale { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x273a)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x273a)] set; }

        [DispId(0x273b)]
        double DeformedAbsScale { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x273b)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x273b)] set; }

        [DispId(0x2744)]
        double CriteriaMax { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2744)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2744)] set; }

        [DispId(0x2745)]
        double CriteriaMin { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2745)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2745)] set; }

        [DispId(0x2756)]
        double LoadVecLength { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2756)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2756)] set; }

        [DispId(0x2778)]
        int ContourLegendDigits { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2778)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2778)] set; }

        [DispId(0x277a)]
        double LoadVectorMinScale { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x277a)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x277a)] set; }

        [DispId(0x278f)]
        int ContourVecAddl { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x278f)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x278f)] set; }

        [DispId(0x2790)]
        bool ContourElemUnaveraged { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2790)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2790)] set; }

        /// <summary>
        /// This string is marshalled as a COM string. The lowercase name only matters to C#
        /// callers, since dispatch binds by DispId alone.
        /// </summary>
        [DispId(0x279a)]
        string title { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x279a)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x279a)] set; }

        [DispId(0x279b)]
        zColor WindowBackColor2 { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x279b)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x279b)] set; }

        [DispId(0x279c)]
        bool WindowShadeBack { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x279c)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x279c)] set; }

        /// <summary>
        /// Properties typed object travel as VARIANTs. Whatever the getter returns must be cast by
        /// the caller to the type the server supplies, and the setter passes on any object the
        /// runtime can turn into a VARIANT. vRotation and the rotation indexer have different
        /// DispIds, so they are separate members on the server.
        /// </summary>
        [DispId(0x279d)]
        object vRotation { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x279d)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x279d)] set; }

        [DispId(0x279e)]
        object vCenter { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x279e)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x279e)] set; }

        [DispId(0x27a4)]
        object vUserContourLevel { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27a4)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27a4)] set; }

        [DispId(0x27a5)]
        object vUserContourValue { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27a5)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27a5)] set; }

        [DispId(0x27a6)]
        object vContourColor { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27a6)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27a6)] set; }

        [DispId(0x27a8)]
        object vColorMode { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27a8)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27a8)] set; }

        [DispId(0x27a9)]
        object vColor { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27a9)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27a9)] set; }

        [DispId(0x27aa)]
        object vDraw { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27aa)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27aa)] set; }

        [DispId(0x27ab)]
        object vLabel { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27ab)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27ab)] set; }

        [DispId(0x27c1)]
        zColor WindowBackColor3 { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27c1)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27c1)] set; }

        [DispId(0x27c2)]
        int WindowShadeBackOpt { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27c2)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27c2)] set; }

        [DispId(0x27c3)]
        int WindowShadeHorizon { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27c3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27c3)] set; }

        [DispId(0x27d1)]
        double ContourLegendShrinkPct { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27d1)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27d1)] set; }

        [DispId(0x27d2)]
        int TransparencyPercent { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27d2)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27d2)] set; }

        [DispId(0x27d7)]
        object vUserContourPalette { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27d7)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27d7)] set; }

        [DispId(0x27d8)]
        int MaxUserContourPalette { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27d8)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27d8)] set; }

        [DispId(0x27f9)]
        int ContourVector3 { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27f9)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27f9)] set; }

        [DispId(0x281d)]
        int ElementNoResultMode { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x281d)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x281d)] set; }

        [DispId(0x426a)]
        int Active { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x426a)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x426a)] set; }

        /// <summary>
        /// C# allows one indexer per type, so this parameterized property becomes the indexer.
        /// IndexerName exposes it as rotation to other .NET languages, while C# callers write
        /// view[i]. PreserveSig keeps the declared signature as written instead of mapping it from
        /// an HRESULT plus out value.
        /// </summary>
        [IndexerName("rotation"), DispId(0x4650)]
        double this[[In] int nVectorIndex] { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4650)]
        get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4650)]
        set;
        }

        /// <summary>
        /// Only one indexer is allowed, so this parameterized property is declared as a SpecialName
        /// get_/set_ pair that shares DispId 0x4651. From C# both are plain method calls:
        /// view.set_center(i, x) writes one element and view.get_center(i) reads it back.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4651), SpecialName]
        double get_center([In] int nVectorIndex);
        /// <summary>
        /// Following the COM property-put convention, the new value comes last, after the index.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4651), SpecialName]
        void set_center([In] int nVectorIndex, double p1);
        /// <summary>
        /// This pair, and the color, Draw and Label pairs below, take a zViewOptions value as key
        /// in the parameter named nVectorIndex. That enum crosses as its integer value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x465b), SpecialName]
        int get_ColorMode([In] zViewOptions nVectorIndex);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x465b), SpecialName]
        void set_ColorMode([In] zViewOptions nVectorIndex, int p1);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x465c), SpecialName]
        zColor get_color([In] zViewOptions nVectorIndex);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x465c), SpecialName]
        void set_color([In] zViewOptions nVectorIndex, zColor p1);
        /// <summary>
        /// The getter and setter keep DispId 0x465d together. Giving one of them a different ID
        /// would split a single server property into two unrelated calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x465d), SpecialName]
        bool get_Draw([In] zViewOptions nVectorIndex);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x465d), SpecialName]
        void set_Draw([In] zViewOptions nVectorIndex, bool p1);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x465e), SpecialName]
        int get_Label([In] zViewOptions nVectorIndex);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x465e), SpecialName]
        void set_Label([In] zViewOptions nVectorIndex, int p1);

        /// <summary>
        /// The bool argument sets the requested state. The outcome comes back only as a
        /// zReturnCode.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4e20)]
        zReturnCode Visible([In] bool Visible);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4e22)]
        zReturnCode Regenerate();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4e2a)]
        zReturnCode AutoscaleVisible([In] bool redoBox);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4e2b)]
        zReturnCode Initialize();

        /// <summary>
        /// Get and Put take nothing but an ID, so the view's properties are not passed as
        /// arguments. Any data they move sits in the server object that the properties above read
        /// and write.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4e2d)]
        zReturnCode Get([In] int entID);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4e2e)]
        zReturnCode Put([In] int entID);

        /// <summary>
        /// There are two outputs. nGroup is a plain int. nGroupID is an object marshalled as a
        /// VARIANT through UnmanagedType.Struct, so the caller must cast it after checking the
        /// returned code.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x4e2f)]
        zReturnCode GetMultiGroupList(out int nGroup, [MarshalAs(UnmanagedType.Struct)] out object nGroupID);

        /// <summary>
        /// Only the ID is passed. The answer is reported solely through the zReturnCode, not a
        /// bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x714e)]
        zReturnCode Exist([In] int nID);

        /// <summary>
        /// Takes the bounds minID and maxID and fills three outputs: Count as an int, and listID
        /// and listTITLE as separate VARIANTs. Each VARIANT has to be cast on its own by the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x715d)]
        zReturnCode GetTitleList([In] int minID, [In] int maxID, out int Count, [MarshalAs(UnmanagedType.Struct)] out object listID, [MarshalAs(UnmanagedType.Struct)] out object listTITLE);
    }
}
