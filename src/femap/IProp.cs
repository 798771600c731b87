using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace femap
{
	/// <summary>
	/// The main property object.
	/// </summary>
	[Guid("7110873A-F096-11D4-944F-001083FFF11C")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IProp
	{
		/// <summary>
		/// Color of property.
		/// </summary>
		[DispId(10001)]
		object color
		{
			// Property dispatch interface. Every member's DispId must match the host's and must
			// not be renumbered.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10001)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10001)]
			set;
		}

		/// <summary>
		/// Associated material ID.
		/// </summary>
		[DispId(10002)]
		int matlID
		{
			// Refers to a material by ID, so the material must exist for the property to resolve.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10002)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10002)]
			set;
		}

		/// <summary>
		/// Property element type.
		/// </summary>
		[DispId(10003)]
		zElementType type
		{
			// The element type decides which shape and flag fields mean anything.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10003)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10003)]
			set;
		}

		/// <summary>
		/// Reference coordinate system ID.
		/// </summary>
		[DispId(10004)]
		int refCS
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10004)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10004)]
			set;
		}

		/// <summary>
		/// Title of property.
		/// </summary>
		[DispId(10009)]
		string title
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10009)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10009)]
			set;
		}

		/// <summary>
		/// Variant-typed arrays. Their layout follows the shape set on the host.
		/// </summary>
		[DispId(10012)]
		object outline { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(10012)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(10012)] set; }

		[DispId(10015)]
		object vflagI { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(10015)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(10015)] set; }

		[DispId(10016)]
		object vpval { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(10016)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(10016)] set; }

		/// <summary>
		/// ID of associated laminate coordinate system.
		/// </summary>
		[DispId(10018)]
		int layupID
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10018)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10018)]
			set;
		}

		/// <summary>
		/// Property ID number.
		/// </summary>
		[DispId(17000)]
		int ID
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(17000)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(17000)]
			set;
		}

		/// <summary>
		/// Figure flag.
		/// </summary>
		/// <returns>Figure flag</returns>
		/// <param name="nVectorIndex">Index to vectors starting at 1.</param>
		/// <value>Figure flag.</value>
		[IndexerName("flagI")]
		[DispId(18001)]
		int this[[In] int nVectorIndex]
		{
			// The index starts at 1, and PreserveSig keeps host errors from turning into
			// exceptions.
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[DispId(18001)]
			get;
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[DispId(18001)]
			set;
		}

		/// <summary>
		/// Division point position.
		/// </summary>
		/// <returns>Division point position</returns>
		/// <param name="nVectorIndex">Index to vectors starting at 1.</param>
		[DispId(18002)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		double get_pval([In] int nVectorIndex);

		/// <summary>
		/// Declared as a SpecialName accessor pair rather than an indexer, because only one indexer
		/// (flagI) can be declared. Callers use the get_pval and set_pval methods directly.
		/// </summary>
		[DispId(18002)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void set_pval([In] int nVectorIndex, double p1);

		/// <summary>
		/// Reads a property from the neutral files.
		/// </summary>
		/// <returns>0 - Ok, 1 - no file, 2 - no record, 3 - duplicate set, 7 - duplicate ID</returns>
		/// <param name="entID">Property ID</param>
		[DispId(20000)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		zReturnCode Get([In] int entID);

		/// <summary>
		/// Sends a property definition to the neutral files. If property of that ID number is
		/// already in the file, it is replaced.
		/// </summary>
		/// <returns>0 - Ok, 3 - Record Already In File, 9 - Invalid input ID exceeds limits </returns>
		/// <param name="entID">Property ID number of the property to store.</param>
		[DispId(20001)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		zReturnCode Put([In] int entID);

		/// <summary>
		/// Computes all other section properties given "standard" shape, which is at top of
		/// property object. Calls femap's SECPRP and copies results back into IProp interface.
		/// If you have an interface to a general-shape property (not standard shape) please use
		/// IProp.ComputeGeneralShape to compute shape.
		/// </summary>
		/// <returns>0 - Ok, 3 - Shape Error, 7 - No Properties, ?? - Internal Error</returns>
		/// <param name="shear_center_offset">True for computation of shear center offset, FALSE for no computation</param>
		/// <param name="Warping">True for computation of shear center offset and warping constants, FALSE for no computation</param>
		/// <param name="stress_recovery">True for computation of stress recovery points, FALSE for no computation</param>
		[DispId(20002)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		zReturnCode ComputeShape([In] bool shear_center_offset, [In] bool Warping, [In] bool stress_recovery);

		/// <summary>
		/// Computes shape and section properties given "standard" shape. Calls femap's SECGNSH.
		/// Automatically returns results to property object. Given desired shape and dimensions,
		/// properties of new shape are returned. If you have an interface to a general-shape
		/// property (not standard shape) please use IProp:ComputeGeneralShape to compute shape.
		/// </summary>
		/// <returns>0 - Ok, 1 - no file, 7 - No Properties, -88 - Undefined shape ID</returns>
		/// <param name="shapeID">Selected shape from which to compute properties. This is the Femap shape code (see zShapeStandard)</param>
		/// <param name="dimensions">The shape dimensions in internal Femap order (double). For shape codes 1 through 41 see Shape Dimensions for these numbers. If zero index is used, the current default property dimensions are used. </param>
		/// <param name="sOrient">The shape orientation.</param>
		/// <param name="EvalMethod">Shape evaluation method.</param>
		/// <param name="shear_center_offset">True for computation of shear center offset, FALSE for no computation</param>
		/// <param name="Warping">True for computation of shear center offset and warping constants, FALSE for no computation</param>
		/// <param name="stress_recovery">True for computation of stress recovery points, FALSE for no computation</param>
		[DispId(20008)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		zReturnCode ComputeStdShape([In] int shapeID, [In][MarshalAs(UnmanagedType.Struct)] object dimensions, [In] zShapeOrient sOrient, [In] zShapeEvaluator EvalMethod, [In] bool shear_center_offset, [In] bool Warping, [In] bool stress_recovery);

		/// <summary>
		/// Computes shape and section properties given "general" shape, which must already be
		/// stored in femap. Calls femap's SECGNSH. Automatically returns results to property
		/// object. Use to create own general shape for section properties calculations.
		/// </summary>
		/// <returns>0 - Ok, 1 - no file, 7 - No Properties, -88 - Undefined shape ID</returns>
		/// <param name="surfaceID">Surface ID referencing geometry shape to be evaluated.</param>
		/// <param name="vecDIR">A three dimensional vector for primary y-direction. If zero index is empty or only one index is included, the systems defaults direction will be used. The default is the (1, 0, 0) vector.</param>
		/// <param name="sOrient">The shape orientation.</param>
		/// <param name="EvalMethod">Shape evaluation method.</param>
		/// <param name="shear_center_offset">True for computation of shear center offset, FALSE for no computation</param>
		/// <param name="Warping">True for computation of shear center offset and warping constants, FALSE for no computation</param>
		/// <param name="stress_recovery">True for computation of stress recovery points, FALSE for no computation</param>
		[DispId(20009)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		zReturnCode ComputeGeneralShape([In] int surfaceID, [In][MarshalAs(UnmanagedType.Struct)] object vecDIR, [In] zShapeOrient sOrient, [In] zShapeEvaluator EvalMethod, [In] bool shear_center_offset, [In] bool Warping, [In] bool stress_recovery);

		/// <summary>
		/// Gets the next property from active database, updating the current property.
		/// Use FIRST and LAST to get the first and last one.
		/// </summary>
		/// <returns>0 - Ok, 2 - no record, 6 - bad index, 7 - no properties</returns>
		[DispId(29010)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		zReturnCode Next();

		/// <summary>
		/// Gets the first property from active database, updating the current property.
		/// </summary>
		/// <returns>0 - Ok, 2 - no record, 6 - bad index, 7 - no properties</returns>
		[DispId(29012)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		zReturnCode First();

		/// <summary>
		/// Gets the last property from active database, updating the current property.
		/// </summary>
		/// <returns>0 - Ok, 2 - no record, 6 - bad index, 7 - no properties</returns>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(29013)]
		zReturnCode Last();

		/// <summary>
		/// Returns the next available property ID in the active database.
		/// </summary>
		/// <returns>ID number or 0 for no more room in database.</returns>
		[DispId(29016)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int NextEmptyID();

		/// <summary>
		/// Returns a list of property ID numbers and titles within the specified range of property
		/// ID numbers.
		/// </summary>
		/// <returns>Count of property ID numbers and titles returned, 0 if no properties</returns>
		/// <param name="minID">Minimum property ID number</param>
		/// <param name="maxID">Maximum property ID number</param>
		/// <param name="Count">Actual number of properties</param>
		/// <param name="listID">Return list of property ID numbers</param>
		/// <param name="listTITLE">Return list of property titles</param>
		[DispId(29021)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		zReturnCode GetTitleList([In] int minID, [In] int maxID, out int Count, [MarshalAs(UnmanagedType.Struct)] out object listID, [MarshalAs(UnmanagedType.Struct)] out object listTITLE);
	}
}
