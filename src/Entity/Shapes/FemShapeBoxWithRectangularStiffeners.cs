/*
 * Models a closed box section with internal plate stiffeners, holding thirteen dimensions in
 * FemDimensions behind setters that accept only positive values. Both constructors store the
 * drawer and allocate the array before assigning dimensions, from defaults or from a parameter
 * struct. CalculateShape first snapshots the drawer's surface ids. It then draws the bottom
 * flange, both webs and the top flange, then SverCount pairs of plates projecting inward from the
 * webs, then ShorCount plates hanging from the top flange with matching plates rising from the
 * bottom flange. Finally it registers only the newly created surfaces as the shape for the
 * property.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ModelInterface;
using ModelInterface.Shape;
using SharedResources;

namespace Entity.Shapes
{
	public class FemShapeBoxWithRectangularStiffeners : FemShapeGeneral, IShapeBoxWithStiffeners
	{
		public override ShapeType Type
		{
			get
			{
				return ShapeType.DaltedorBoxWithHookStiffeners;
			}
		}

		public override Bitmap GetPicture
		{
			get
			{
				return global::Entity.Properties.Resources.DaltedorBoxWithHookStiffeners;
			}
		}

		public override Bitmap GetIcon
		{
			get
			{
				return global::Entity.Properties.Resources.DaltedorBoxWithHookStiffenersIcon;
			}
		}

		/// <summary>
		/// Every dimension setter ignores zero, negative or NaN values and keeps the previous slot
		/// value, which is 0 right after construction.
		/// </summary>
		public double H
		{
			get
			{
				return FemDimensions[0];
			}
			set
			{
				if (value > 0.0)
				{
					FemDimensions[0] = value;
				}
			}
		}

		public double W
		{
			get
			{
				return FemDimensions[1];
			}
			set
			{
				if (value > 0.0)
				{
					FemDimensions[1] = value;
				}
			}
		}

		public double Winner
		{
			get
			{
				return FemDimensions[2];
			}
			set
			{
				if (value > 0.0)
				{
					FemDimensions[2] = value;
				}
			}
		}

		public double Tbottom
		{
			get
			{
				return FemDimensions[3];
			}
			set
			{
				if (value > 0.0)
				{
					FemDimensions[3] = value;
				}
			}
		}

		public double Ttop
		{
			get
			{
				return FemDimensions[4];
			}
			set
			{
				if (value > 0.0)
				{
					FemDimensions[4] = value;
				}
			}
		}

		public double Tleft
		{
			get
			{
				return FemDimensions[5];
			}
			set
			{
				if (value > 0.0)
				{
					FemDimensions[5] = value;
				}
			}
		}

		public double Tright
		{
			get
			{
				return FemDimensions[6];
			}
			set
			{
				if (value > 0.0)
				{
					FemDimensions[6] = value;
				}
			}
		}

		public double ShorThickness
		{
			get
			{
				return FemDimensions[7];
			}
			set
			{
				if (value > 0.0)
				{
					FemDimensions[7] = value;
				}
			}
		}

		public double ShorHeight
		{
			get
			{
				return FemDimensions[8];
			}
			set
			{
				if (value > 0.0)
				{
					FemDimensions[8] = value;
				}
			}
		}

		public double SverThickness
		{
			get
			{
				return FemDimensions[9];
			}
			set
			{
				if (value > 0.0)
				{
					FemDimensions[9] = value;
				}
			}
		}

		public double SverHeight
		{
			get
			{
				return FemDimensions[10];
			}
			set
			{
				if (value > 0.0)
				{
					FemDimensions[10] = value;
				}
			}
		}

		/// <summary>
		/// The counts are stored as doubles and the drawing loops compare the loop index as a
		/// double, so a count of 1.5 produces two iterations.
		/// </summary>
		public double ShorCount
		{
			get
			{
				return FemDimensions[11];
			}
			set
			{
				if (value > 0.0)
				{
					FemDimensions[11] = value;
				}
			}
		}

		public double SverCount
		{
			get
			{
				return FemDimensions[12];
			}
			set
			{
				if (value > 0.0)
				{
					FemDimensions[12] = value;
				}
			}
		}

		protected override void InitDimensionsNames()
		{
			// These are the thirteen names in the same order as FemDimensions slots 0 to 12.
			DimensionsNames = new string[13]
			{
				SharedResources.Properties.Resources.Wind_Height,
				SharedResources.Properties.Resources.Report_Width,
				"W_inner",
				"Tbot",
				"Ttop",
				"Tleft",
				"Tright",
				"Stif_Hor_t",
				"Stif_Hor_h",
				"Stif_Ver_t",
				"Stif_Ver_h",
				"Stif_Hor_Amount",
				"Stif_Ver_Amount"
			};
		}

		/// <summary>
		/// The order here is top, bottom, left, right, while the storage order puts Tbottom in slot
		/// 3 before Ttop in slot 4.
		/// </summary>
		public override List<double> GetThicknessesForEachPart()
		{
			return new List<double> { Ttop, Tbottom, Tleft, Tright };
		}

		public FemShapeBoxWithRectangularStiffeners(IShapeDrawer drawer)
			: base("")
		{
			// The drawer is kept for CalculateShape, and the array is allocated before the setters
			// because they write into it.
			_drawer = drawer;
			FemDimensions = new double[13];
			H = 1.9;
			W = 1.2;
			Winner = 1.0;
			Tbottom = 0.03;
			Ttop = 0.02;
			Tleft = 0.01;
			Tright = 0.03;
			SverCount = 2.0;
			ShorCount = 1.0;
			SverHeight = 0.1;
			SverThickness = 0.01;
			ShorHeight = 0.2;
			ShorThickness = 0.04;
		}

		/// <summary>
		/// The integer counts from parameters widen to double, and any non-positive field leaves
		/// its slot at 0.
		/// </summary>
		public FemShapeBoxWithRectangularStiffeners(IShapeDrawer drawer, ShapeParametersBoxWithRectangularStiffeners parameters)
			: base("")
		{
			_drawer = drawer;
			FemDimensions = new double[13];
			H = parameters.H;
			W = parameters.W;
			Winner = parameters.Winner;
			Tbottom = parameters.Tbottom;
			Ttop = parameters.Ttop;
			Tleft = parameters.Tleft;
			Tright = parameters.Tright;
			SverCount = parameters.SverCount;
			ShorCount = parameters.ShorCount;
			SverHeight = parameters.SverHeight;
			SverThickness = parameters.SverThickness;
			ShorHeight = parameters.ShorHeight;
			ShorThickness = parameters.ShorThickness;
		}

		/// <summary>
		/// Uses the inherited Width and Height, not W and H, centred on the origin; only center.Z
		/// is taken from the argument, and the four pairs trace the rectangle edge by edge.
		/// </summary>
		public List<PointPair> GetPointPairs(Point3D center)
		{
            Point3D point = new Point3D(-Width / 2.0, -Height / 2.0, center.Z);
            Point3D point2 = new Point3D(Width / 2.0, -Height / 2.0, center.Z);
            Point3D point3 = new Point3D(Width / 2.0, Height / 2.0, center.Z);
            Point3D point4 = new Point3D(-Width / 2.0, Height / 2.0, center.Z);
            return new List<PointPair>
			{
				new PointPair(point, point2),
				new PointPair(point2, point3),
				new PointPair(point3, point4),
				new PointPair(point4, point)
			};
		}

		public override bool CalculateShape(int propertyId, string description)
		{
			// Ids are captured before drawing so that the later Except keeps only the surfaces
			// created by this call.
			List<int> allSurfaceIds = _drawer.GetAllSurfaceIds();
			// Only the first two returned values are used, as x and y shifts applied to every
			// point.
			double[] offsetXyz = GetOffsetXy(propertyId, _drawer);
			double num = offsetXyz[0];
			double num2 = offsetXyz[1];
			// This is the amount each flange overhangs its web, so that overhangs, webs and Winner
			// add up to W. The defaults give (1.2 - 1.0 - 0.01 - 0.03)/2 = 0.08, placing the left
			// web at x 0.08..0.09 and the right web at 1.09..1.12.
			double num3 = (W - Winner - Tleft - Tright) / 2.0;
			List<double[]> list = new List<double[]>
			{
                // Bottom flange bottom left
				new double[3]
				{
					num + 0.0,
					num2 + 0.0,
					0.0
				},
                // Bottom flange bottom right
				new double[3]
				{
					num + W,
					num2 + 0.0,
					0.0
				},
                // Bottom flange top right
				new double[3]
				{
					num + W,
					num2 + Tbottom,
					0.0
				},
                // Bottom flange top left
				new double[3]
				{
					num + 0.0,
					num2 + Tbottom,
					0.0
				}
			};
			// The webs stand on top of the bottom flange and span H, so H is the clear height
			// between the flanges and the total height is Tbottom + H + Ttop.
			List<double[]> list2 = new List<double[]>
			{
                // Left web bottom left
				new double[3]
				{
					num + num3,
					num2 + Tbottom,
					0.0
				},
                // Left web bottom right
				new double[3]
				{
					num + num3 + Tleft,
					num2 + Tbottom,
					0.0
				},
                // Left web top right
				new double[3]
				{
					num + num3 + Tleft,
					num2 + Tbottom + H,
					0.0
				},
                // Left web top left
				new double[3]
				{
					num + num3,
					num2 + Tbottom + H,
					0.0
				}
			};
			List<double[]> list3 = new List<double[]>
			{
                // Top flange bottom left
				new double[3]
				{
					num + 0.0,
					num2 + Tbottom + H,
					0.0
				},
                // Top flange bottom right
				new double[3]
				{
					num + W,
					num2 + Tbottom + H,
					0.0
				},
                // Top flange top right
				new double[3]
				{
					num + W,
					num2 + Tbottom + H + Ttop,
					0.0
				},
                // Top flange top left
				new double[3]
				{
					num + 0.0,
					num2 + Tbottom + H + Ttop,
					0.0
				}
			};
			List<double[]> list4 = new List<double[]>
			{
                // Right web bottom left
                new double[]
				{
					num + W - num3 - Tright,
					num2 + Tbottom,
					0.0
				},
                // Right web bottom right
                new double[3]
                {
                    num + W - num3,
                    num2 + Tbottom,
                    0.0
                },
                // Right web top right
                new double[3]
				{
					num + W - num3,
					num2 + H + Tbottom,
					0.0
				},
                // Right web top left
                new double[3]
				{
					num + W - num3 - Tright,
					num2 + H + Tbottom,
					0.0
				}
			};
			_drawer.SetWorkPlaneXy();
			// Any exception while drawing makes the method return false before a shape is created
			// for the property.
			try
			{
				_drawer.DrawSurface(list);
				_drawer.DrawSurface(list2);
				_drawer.DrawSurface(list3);
				_drawer.DrawSurface(list4);
				// These are the inner faces of the left and right webs, 0.09 and 1.09 with the
				// defaults, and the stiffener pairs project from them toward each other.
				double num4 = num3 + Tleft;
				double num5 = W - num3 - Tright;
				for (int i = 0; (double)i < SverCount; i++)
				{
					// The pitch splits H into SverCount + 1 equal gaps around SverCount plates,
					// and plate i has its top edge at Tbottom + pitch*(i+1). With the defaults the
					// gap is (1.9 - 0.02)/3 = 0.6267, so the tops sit at 0.6667 and 1.3033, and
					// 0.6267 remains up to 1.93.
					double num6 = (H - SverCount * SverThickness) / (SverCount + 1.0) + SverThickness;
					List<double[]> polygon = new List<double[]>
					{
                        // Right Stiffener bottom left
                        new double[3]
						{
							num + num4,
							num2 + Tbottom + num6 * ((double)i + 1.0) - SverThickness,
							0.0
						},
                        // Right Stiffener bottom right
                        new double[3]
                        {
                            num + num4 + SverHeight,
                            num2 + Tbottom + num6 * ((double)i + 1.0) - SverThickness,
                            0.0
                        },
                        // Right Stiffener top right
                        new double[3]
						{
							num + num4 + SverHeight,
							num2 + Tbottom + num6 * ((double)i + 1.0),
							0.0
						},
                        // Right Stiffener top left
                        new double[3]
						{
							num + num4,
							num2 + Tbottom + num6 * ((double)i + 1.0),
							0.0
						}
					};
					_drawer.DrawSurface(polygon);
					// This plate mirrors the previous one, running from the right web's inner face
					// a distance SverHeight toward the left.
					List<double[]> polygon2 = new List<double[]>
					{
                        // Left Stiffener bottom right
						new double[3]
						{
							num + num5,
							num2 + Tbottom + num6 * ((double)i + 1.0) - SverThickness,
							0.0
						},
                        // Left Stiffener bottom left
                        new double[3]
                        {
                            num + num5 - SverHeight,
                            num2 + Tbottom + num6 * ((double)i + 1.0) - SverThickness,
                            0.0
                        },
                        // Left Stiffener top left
                        new double[3]
						{
							num + num5 - SverHeight,
							num2 + Tbottom + num6 * ((double)i + 1.0),
							0.0
						},
                        // Left Stiffener top right
                        new double[3]
						{
							num + num5,
							num2 + Tbottom + num6 * ((double)i + 1.0),
							0.0
						}
					};
					_drawer.DrawSurface(polygon2);
				}
				// This equals the left web's inner face (num4), so the horizontal-count plates are
				// spaced across Winner. With the defaults, num8 = (1.0 - 0.04)/2 + 0.04 = 0.52,
				// giving one plate at x 0.57..0.61, centred in the 0.09..1.09 opening.
				double num7 = (W - Winner - Tleft - Tright) / 2.0 + Tleft;
				for (int j = 0; (double)j < ShorCount; j++)
				{
					double num8 = (Winner - ShorCount * ShorThickness) / (ShorCount + 1.0) + ShorThickness;
					// This plate hangs ShorHeight down from the underside of the top flange at y =
					// Tbottom + H.
					List<double[]> polygon3 = new List<double[]>
					{
						new double[3]
						{
							num + num7 + num8 * ((double)j + 1.0) - ShorThickness,
							num2 + Tbottom + H,
							0.0
						},
						new double[3]
						{
							num + num7 + num8 * ((double)j + 1.0) - ShorThickness,
							num2 + Tbottom + H - ShorHeight,
							0.0
						},
						new double[3]
						{
							num + num7 + num8 * ((double)j + 1.0),
							num2 + Tbottom + H - ShorHeight,
							0.0
						},
						new double[3]
						{
							num + num7 + num8 * ((double)j + 1.0),
							num2 + Tbottom + H,
							0.0
						}
					};
					_drawer.DrawSurface(polygon3);
					// Its twin rises ShorHeight from the top of the bottom flange at the same x
					// position.
					List<double[]> polygon4 = new List<double[]>
					{
						new double[3]
						{
							num + num7 + num8 * ((double)j + 1.0) - ShorThickness,
							num2 + Tbottom,
							0.0
						},
						new double[3]
						{
							num + num7 + num8 * ((double)j + 1.0) - ShorThickness,
							num2 + Tbottom + ShorHeight,
							0.0
						},
						new double[3]
						{
							num + num7 + num8 * ((double)j + 1.0),
							num2 + Tbottom + ShorHeight,
							0.0
						},
						new double[3]
						{
							num + num7 + num8 * ((double)j + 1.0),
							num2 + Tbottom,
							0.0
						}
					};
					_drawer.DrawSurface(polygon4);
				}
			}
			catch (Exception)
			{
				return false;
			}
			List<int> allSurfaceIds2 = _drawer.GetAllSurfaceIds();
			// Ids present after drawing but not before are the new surfaces; Except also drops any
			// duplicate ids.
			IEnumerable<int> surfaceIds = allSurfaceIds2.Except(allSurfaceIds);
			_drawer.CreateNewShapeForProperty(propertyId, surfaceIds.ToList(), description, true);
			GetProperties(propertyId, _drawer);
			return true;
		}
	}
}
