using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace femap
{
	/// <summary>
	/// The main output object.
	/// </summary>
	[Guid("F7E2A8A0-0820-11D5-9468-001083FFF11C")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IOutput
	{
		/// <summary>
		/// Location of output data (see zOutputDataType)
		/// </summary>
		[DispId(10002)]
		zDataType location
		{
			// Location decides which Put and Init methods apply: node data goes through the AtNode
			// calls and element data through the AtElem calls.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10002)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10002)]
			set;
		}

		/// <summary>
		/// Vector component (see CVEC_xxx)
		/// </summary>
		[DispId(10004)]
		int hascomponent
		{
			// Holds CVEC_xxx flags, which combine as bits. For example, flags 1, 2 and 4 give 7.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10004)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10004)]
			set;
		}

		/// <summary>
		/// Centroid output type possibilites (see zOutputCentroid)
		/// </summary>
		[DispId(10005)]
		bool centroidtotal
		{
			// Per the summary above, this chooses between the centroid output types, not a plain
			// yes or no.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10005)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10005)]
			set;
		}

		/// <summary>
		/// Output data title
		/// </summary>
		[DispId(10011)]
		string title
		{
			// Passed to the host as a string, so a null here reaches the host as it is.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10011)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10011)]
			set;
		}

		/// <summary>
		/// Vector component value
		/// </summary>
		[DispId(10013)]
		object vcomponent
		{
			// Variant-typed, so its element type and length are set by the host, not by this
			// declaration.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10013)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10013)]
			set;
		}

		/// <summary>
		/// Internal ID of output data (nodal, element, etc.)
		/// </summary>
		[DispId(10014)]
		int ID
		{
			// Used as the output vector ID for Get, GetFromSet and Delete.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10014)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10014)]
			set;
		}

		/// <summary>
		/// Set ID of output data (nodal, element, etc.)
		/// </summary>
		[DispId(10015)]
		int setID
		{
			// With linked models, this is the set within the main model.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10015)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10015)]
			set;
		}

		/// <summary>
		/// Vector component output flags (CVEC_xxx) for use with Location = zOutputDataType.zOutput_All_Components.
		/// </summary>
		/// <returns>Vector component output flags (CVEC_xxx)</returns>
		/// <param name="nVectorIndex">Index to vectors starting at 1</param>
		/// <value>Vector component output flags (CVEC_xxx)</value>
		[IndexerName("component")]
		[DispId(18000)]
		int this[[In] int nVectorIndex]
		{
			// The index starts at 1, so index 0 is outside the range the host documents.
			// PreserveSig lets the host report an error without raising an exception.
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[DispId(18000)]
			get;
			// Only meaningful when location is zOutput_All_Components.
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[DispId(18000)]
			set;
		}

		/// <summary>
		/// Reads an output definition from neutral files.
		/// </summary>
		/// <returns>0 - Ok, 1 - no file, 2 - no record, 3 - duplicate set, 7 - duplicate ID</returns>
		/// <param name="entID">Output set ID</param>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(20000)]
		zReturnCode Get([In] int entID);

		/// <summary>
		/// Sends an output definition to the neutral files. If output data of that set number
		/// is already in the file, its data is replaced.
		/// </summary>
		/// <returns>0 - Ok, 2 - no record, 9 - duplicate set, 10 - duplicate set</returns>
		/// <param name="entID">Set number of the output data to save.</param>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(20001)]
		zReturnCode Put([In] int entID);

		/// <summary>
		/// Collects the output value, component(s) and title list for a given model object
		/// type and range. Returns only objects that have output data.
		/// </summary>
		/// <returns>0 - passed data ok, -1 no output data found</returns>
		/// <param name="listcount">Size of the data list returned.</param>
		/// <param name="ID">List of entity IDs returned that correspond to the data collected.</param>
		/// <param name="value">List of output values collected.</param>
		[DispId(20002)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		zReturnCode GetOutputList(out int listcount, [MarshalAs(UnmanagedType.Struct)] out object ID, [MarshalAs(UnmanagedType.Struct)] out object value);

		/// <summary>
		/// Inputs the scalar output data at nodes into Femap output set as active data block.
		/// For use with Location = zOutputDataType.zOutput_At_Nodes.
		/// Required output object fields are:
		/// ID, Title, A/O/N, Location, Vector component output flags (CVEC_xxx), Centroid/Total.
		/// </summary>
		/// <returns>0 - Ok, 6 - Invalid Data, 13 - Invalid Output Data Block</returns>
		/// <param name="listcount">Size of the data list to insert (set to -1 for entire list)</param>
		/// <param name="ID">List of entity IDs to insert that correspond to the data list.</param>
		/// <param name="value">List of output values to insert.</param>
		[DispId(20006)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		zReturnCode PutScalarAtNode([In] int listcount, [In][MarshalAs(UnmanagedType.Struct)] object ID, [In][MarshalAs(UnmanagedType.Struct)] object value);

		/// <summary>
		/// Inputs the scalar output data at elements into Femap output set as active data block.
		/// For use with Location = zOutputDataType.zOutput_At_Elements.
		/// Required output object fields are:
		/// ID, Title, A/O/N, Location, Vector component output flags (CVEC_xxx), Centroid/Total.
		/// </summary>
		/// <returns>0 - Ok, 6 - Invalid Data, 13 - Invalid Output Data Block</returns>
		/// <param name="listcount">Size of the data list to insert (set to -1 for entire list)</param>
		/// <param name="ID">List of entity IDs to insert that correspond to the data list.</param>
		/// <param name="value">List of output values to insert.</param>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(20007)]
		zReturnCode PutScalarAtElem([In] int listcount, [In][MarshalAs(UnmanagedType.Struct)] object ID, [In][MarshalAs(UnmanagedType.Struct)] object value);

		/// <summary>
		/// Initializes the output object for use when inputing scalar output data at nodes.
		/// For use with Location = zOutputDataType.zOutput_At_Nodes.
		/// </summary>
		/// <returns>0 - Ok, 13 - Invalid Output Data Block</returns>
		/// <param name="OutputSet">The output set to initialize. Use the set of the main model. See setID field for use with linked models. See internal ID of output set.</param>
		/// <param name="Vec">Vector output flags (CVEC_xxx) to determine which vectors you will input a single components of for this output block. Only these vector components can be input.</param>
		/// <param name="title">Title for output data.</param>
		/// <param name="category">Nonlinear output category when results are nonlinear. See zOutputType for for valid choices.</param>
		/// <param name="nonlinear">False for linear solution or True for nonlinear solution results.</param>
		[DispId(20008)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		zReturnCode InitScalarAtNode([In] int OutputSet, [In] int Vec, [In][MarshalAs(UnmanagedType.BStr)] string title, [In] zOutputType category, [In] bool nonlinear);

		/// <summary>
		/// Initializes the Output object for use when inputing vector output data at nodes.
		/// For use with Location = zOutputDataType.zOutput_At_Nodes.
		/// </summary>
		/// <returns>0 - Ok, 13 - Invalid Output Data Block</returns>
		/// <param name="OutputSet">The output set to initialize. Use the set of the main model. See setID field for use with linked models. See internal ID of output set.</param>
		/// <param name="Vec">Vector output flags (CVEC_xxx) to determine which vector components (VecX, VecY, VecZ) you will input. At least one flag must be included. For example, VecX = FCVECT_X, VecY = FCVECT_Y, VecZ = FCVECT_Z results in a Vec = 7.</param>
		/// <param name="VecX">Vector output flags (CVEC_xxx) for x-component. Set to 0 for no x-component output at this node.</param>
		/// <param name="VecY">Vector output flags (CVEC_xxx) for y-component. Set to 0 for no y-component output at this node.</param>
		/// <param name="VecZ">Vector output flags (CVEC_xxx) for z-component. Set to 0 for no z-component output at this node.</param>
		/// <param name="title">Title for output data.</param>
		/// <param name="category">Nonlinear output category when results are nonlinear. See zOutputType for for valid choices.</param>
		/// <param name="nonlinear">False for linear solution or True for nonlinear solution results.</param>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(20009)]
		zReturnCode InitVectorAtNode([In] int OutputSet, [In] int Vec, [In] int VecX, [In] int VecY, [In] int VecZ, [In][MarshalAs(UnmanagedType.BStr)] string title, [In] zOutputType category, [In] bool nonlinear);

		/// <summary>
		/// Initializes the output object for use when inputing scalar output data at elements.
		/// For use with Location = zOutputDataType.zOutput_At_Elements.
		/// </summary>
		/// <returns>0 - Ok, 13 - Invalid Output Data Block</returns>
		/// <param name="OutputSet">The output set to initialize. Use the set of the main model. See setID field for use with linked models. See internal ID of output set.</param>
		/// <param name="Vec">Vector output flags (CVEC_xxx) to determine which vectors you will input. Only a single vector is permitted.</param>
		/// <param name="title">Title for output data.</param>
		/// <param name="category">Nonlinear output category when results are nonlinear. See zOutputType for for valid choices.</param>
		/// <param name="nonlinear">False for linear solution or True for nonlinear solution results.</param>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(20010)]
		zReturnCode InitScalarAtElem([In] int OutputSet, [In] int Vec, [In][MarshalAs(UnmanagedType.BStr)] string title, [In] zOutputType category, [In] bool nonlinear);

		/// <summary>
		/// Inputs the vector output data at nodes into Femap output set as active data block.
		/// For use with Location = zOutputDataType.zOutput_At_Nodes.
		/// Required output object fields are:
		/// ID, Title, A/O/N, Location, Vector component output flags (CVEC_xxx), Centroid/Total.
		/// </summary>
		/// <returns>0 - Ok, 6 - Invalid Data, 13 - Invalid Output Data Block</returns>
		/// <param name="listcount">Size of the data list to insert (set to -1 for entire list)</param>
		/// <param name="ID">List of entity IDs to insert that correspond to the data list.</param>
		/// <param name="x">List of x-component output values to insert.</param>
		/// <param name="y">List of y-component output values to insert.</param>
		/// <param name="z">List of z-component output values to insert.</param>
		[DispId(20013)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		zReturnCode PutVectorAtNode([In] int listcount, [In][MarshalAs(UnmanagedType.Struct)] object ID, [In][MarshalAs(UnmanagedType.Struct)] object x, [In][MarshalAs(UnmanagedType.Struct)] object y, [In][MarshalAs(UnmanagedType.Struct)] object z);

		/// <summary>
		/// Returns output results, given a set of entity IDs.
		/// </summary>
		/// <returns>0 - Ok, -1 - Error, 6 - Invalid Data, 13 - Invalid Output Data Block</returns>
		/// <param name="ID">Array of entity IDs for which you want to collect results.</param>
		/// <param name="defaultVal">Array of default output values for entity IDs with no found output values.</param>
		/// <param name="value">Output array with values.</param>
		[DispId(20020)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		zReturnCode GetOutputListAtID([In][MarshalAs(UnmanagedType.Struct)] object ID, [In][MarshalAs(UnmanagedType.Struct)] object defaultVal, [MarshalAs(UnmanagedType.Struct)] out object value);

		/// <summary>
		/// Places an output definition into the active neutral file or copies an output definition
		/// within a model. ID is matched. Script should initialize the output object before use.
		/// </summary>
		/// <returns>0 - Ok, 2 - no record, 3 - duplicate record, 9 - invalid object</returns>
		/// <param name="setID">Set ID of output data record to put in the neutral files (0 = all)</param>
		/// <param name="entID">ID of output data record to put in the neutral files</param>
		[DispId(20026)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		zReturnCode GetFromSet([In] int setID, [In] int entID);

		/// <summary>
		/// Deletes an output definition.
		/// </summary>
		/// <returns>0 - Ok, 4 - Record not active</returns>
		/// <param name="ID">ID of output object to delete.</param>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(20036)]
		zReturnCode Delete([In] int ID);
	}
}
