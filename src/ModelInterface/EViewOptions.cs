namespace ModelInterface
{
	/// <summary>
	/// Available objects in Femap Graphic Window
	/// </summary>
	public enum EViewOptions
	{
		/// <summary>
		/// Values are fixed ids and are not in order; keep each number as it is when adding
		/// members.
		/// </summary>
		Label = 0,					// Model labels
		CSys = 1,					// Coordinate systems
		Point = 2,					// Geometric points
		Curve = 3,					// Geometric curves
		Composite_Curve = 95,		// Composite curves
		Curve_Meshsize = 24,		// Curve mesh sizes
		Surface = 4,				// Geometric surfaces
		Volume = 5,					// Volumes
		Text = 6,					// Cosmetic text
		Boundary = 27,				// Geometric boundaries geometry
		Node = 7,					// Nodes
		Node_Permconstraint = 8,	// Node constraints
		Element = 9,				// Elements
		Element_Direction = 10,		// Element direction
		Element_Offset = 11,		// Element offsets
		Element_Orient = 12,		// Element Orientations
		Beam_Yaxis = 13,			// Beam y-axis
		Elem_Csys = 96,				// Element coordinate systems
		Element_Weld = 90,			// Element welds
		Rigid = 94,					// Rigid element constraints
		Load_Vectors = 78,			// Load vector specifications
		Load_Body = 100,			// Body loads (x-body, y-body, z-body)
		Load_Force = 14,			// Nodal forces
		Load_Moment = 15,			// Nodal moments
		Load_Thermal = 16,			// Nodal temperatures
		Load_Distributedload = 71,	// Distributed deformation loads
		Load_Pressure = 17,			// Element pressures
		Load_Acceleration = 18,		// Accelerations
		Load_Velocity = 72,			// Angular velocities
		Load_Enforceddisp = 19,		// Forced displacements
		Load_Nonlinearforce = 73,	// Nonlinear forces
		Load_Heatgen = 66,			// Heat generations
		Load_Heatflux = 67,			// Heat flux loads
		Load_Convection = 68,		// Convection loads
		Load_Radiation = 69,		// Radiation loads
		Bolt_Preload = 93,			// Bolt pretension
		Load_Fluidtracking = 81,	// Fluid track
		Load_Unknown = 82,			// Unknown
		Load_Slipwall = 83,			// Slip walls
		Load_Fancurve = 84,			// Fan curves
		Load_Periodic = 85,			// Periodic boundary
		Constraint = 20,			// Single degree-of-freedom constraint
		Constraint_Equation = 21,	// Constraint equations
		Connector = 79,				// Deformable connectors
		Connection_Region = 91,		// Connection regions
		Interior_Point = 99,		// Interior points
		Interior_Curve = 97,		// Interior curves
		Interior_Surface = 98,		// Interior surfaces
		Free_Edge = 22,				// Free edges
		Shrink_Elem = 23,			// Shrunk elements
		Fill_Elem = 25,				// Filled elements
		Filled_Edges = 26,			// Filled element outlines
		Render_Options = 77,		// Enhanced view rendering
		Transparency = 92,			// Solid Transparency
		Shading = 28,				// Hidden line removal (hidden line removal)
		Perspective = 29,			// View perspective (view orientation)
		Stereo = 30,				// Stereoscopic views
		Axisym_Axis = 87,			// Axi-symmetric axis
		View_Legend = 31,			// Color legend
		View_Axes = 32,				// Axis triad
		Origin = 33,				// Model origin
		Workplane = 34,				// Work plane
		Workplane_Grid = 35,		// Work plane grid
		Clipping_Plane = 36,		// Clipping plane
		Symbol = 37,				// Symbol size
		Aspect_Ratio = 38,			// Aspect ratio
		Curve_Accuracy = 39,		// Curve draw accuracy
		Post_Titles = 40,			// Post-processing titles
		Deformed_Style = 41,		// Deformed view format
		Vector_Style = 42,			// Result vector style
		Animated_Style = 43,		// Animated view format
		Deformed = 44,				// Deformed view results
		Undeformed = 45,			// Undeformed geometry
		Trace_Style = 74,			// Trace/Streamline format
		Contour_Type = 80,			// Contour type
		Contour_Style = 46,			// Contour results
		Contour_Levels = 47,		// Contour levels
		Contour_Legend = 48,		// Result legend
		Criteria_Limits = 49,		// Criteria limits
		Criteria_Pass = 50,			// Criteria pass color
		Criteria_Fail = 51,			// Criteria in failure color
		Beam_Diagram = 86,			// Beam diagram
		Isosurface = 76,			// Isosurface
		Isoline = 88,				// Isoline
		Streamline = 89,			// Streamline
		Contour_Vector = 75,		// Contour vector result style
		XY_Titles = 52,				// XY graph titles
		XY_Legend = 53,				// XY graph legend
		XY_Axes_Style = 54,			// XY graph axes style
		XY_Xaxis = 55,				// XY X-axis automatic
		XY_Yaxis = 56,				// XY Y-axis automatic
		XY_Curve1 = 57,				// XY curve one
		XY_Curve2 = 58,				// XY curve two
		XY_Curve3 = 59,				// XY curve three
		XY_Curve4 = 60,				// XY curve four
		XY_Curve5 = 61,				// XY curve five
		XY_Curve6 = 62,				// XY curve six
		XY_Curve7 = 63,				// XY curve seven
		XY_Curve8 = 64,				// XY curve eight
		XY_Curve9 = 65,				// XY curve nine
		/// <summary>
		/// Preview is 109, well past the rest of the range.
		/// </summary>
		Preview = 109
	}
}
