/*
 * Describes a finite-element cross-section of a stiffened box with tower parts. Fourteen numbers
 * in FemDimensions hold its sizes, wall thicknesses and four stiffener counts, and two IStiffener
 * objects describe the stiffener profiles. CalculateShape is the drawing path: it builds plate
 * rectangles in local coordinates, turns them a quarter turn and shifts them by the property's
 * offset, draws them and the stiffener rows through the IShapeDrawer, then registers the new
 * surfaces for the property. Save and LoadData write and read the counts and stiffener profiles
 * after the base data in one fixed order, and Clone and CopyData give the target its own stiffener
 * copies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInterface.Shape;

namespace Entity.Shapes
{
    /// <summary>
    /// Форма КЭ Емкость с ребрами жесктости
    /// </summary>
    public class FemShapeWithStiffenersAndTowers : FemShapeGeneral,IShapeWithStiffener,IShapeBoxWithStiffeners
    {
        #region public

        /// <summary>
        /// Тип формы КЭ
        /// </summary>
        public override ShapeType Type => ShapeType.DaltedorBoxWithStiffenersWithTowers;

        /// <summary>
        /// Возвращает изображение соответствующей формы
        /// </summary>
        public override System.Drawing.Bitmap GetPicture => Properties.Resources.ShapeWithStiffenersAndTower;

        /// <summary>
        /// Возвращает иконку соответствующей формы
        /// </summary>
        public override System.Drawing.Bitmap GetIcon => Properties.Resources.ShapeWithStiffenersAndTowerIcon;

        /// <summary>
        /// Горизонтальная ребро жесткости
        /// </summary>
        public IStiffener HorizontalStiffener { get; set; }

        /// <summary>
        /// Вертикальное ребро жесткости
        /// </summary>
        public IStiffener VerticalStiffener { get; set; }

        /// <summary>
        /// Высота
        /// </summary>
        public double H
        {
            get => FemDimensions[0];
            // The setter stores only positive values; zero, negative or NaN input is ignored and
            // the old value stays, and the same rule holds for every dimension and count below.
            set
            {
                if (value > 0)
                    FemDimensions[0] = value;
            }
        }

        /// <summary>
        /// Ширина
        /// </summary>
        public double W
        {
            get => FemDimensions[1];
            set
            {
                if (value > 0)
                    FemDimensions[1] = value;
            }
        }

        /// <summary>
        /// Высота трубы
        /// </summary>
        public double HTower
        {
            get => FemDimensions[2];
            set
            {
                if (value > 0)
                    FemDimensions[2] = value;
            }
        }

        /// <summary>
        /// Диаметр трубы
        /// </summary>
        public double WTower
        {
            get => FemDimensions[3];
            set
            {
                if (value > 0) FemDimensions[3] = value;
            }
        }

        /// <summary>
        /// Толщина стенки горизонтальной части трубы
        /// </summary>
        public double ThorizontalTower
        {
            get => FemDimensions[4];
            set
            {
                if(value>0)
                    FemDimensions[4] = value;
            }
        } 
        
        /// <summary>
        /// Толщина стенки вертикальной части трубы
        /// </summary>
        public double TverticalTower
        {
            get => FemDimensions[5];
            set
            {
                if(value>0)
                    FemDimensions[5] = value;
            }
        }

        /// <summary>
        /// Толщина стенки дна
        /// </summary>
        public double Tbottom
        {
            get => FemDimensions[6];
            set
            {
                if(value>0)
                    FemDimensions[6] = value;
            }
        }

        /// <summary>
        /// Толщина стенки крышки
        /// </summary>
        public double Ttop
        {
            get => FemDimensions[7];
            set
            {
                if(value>0)
                    FemDimensions[7] = value;
            }
        }

        /// <summary>
        /// Толщина стенки левой части
        /// </summary>
        public double Tleft
        {
            get => FemDimensions[8];
            set
            {
                if(value>0)
                    FemDimensions[8] = value;
            }
        }

        /// <summary>
        /// Толщина стенки правой части
        /// </summary>
        public double Tright
        {
            get => FemDimensions[9];
            set
            {
                if(value>0)
                    FemDimensions[9] = value;
            }
        }

        /// <summary>
        /// Число продольных (горизонтальных) ребер жесткости с левой стороны
        /// </summary>
        public double StiffenerLeftCount
        {
            // Counts are stored as doubles in the same array; the drawing loops compare an int
            // index with this value, so a fractional count such as 2.5 draws three stiffeners.
            // Because the setter ignores 0, a count that is once positive cannot be set back to
            // zero here.
            get => FemDimensions[10];
            set
            {
                if(value>0)
                    FemDimensions[10] = value;
            }
        }
        /// <summary>
        /// Число вертикальных ребер жесткости сверху
        /// </summary>
        public double StiffenerTopCount
        {
            get => FemDimensions[11];
            set
            {
                if(value>0)
                    FemDimensions[11] = value;
            }
        }

        /// <summary>
        /// Число вертикальных ребер жесткости справа
        /// </summary>
        public double StiffenerRightCount
        {
            get => FemDimensions[12];
            set
            {
                if(value>0)
                    FemDimensions[12] = value;
            }
        }
        /// <summary>
        /// Число вертикальных ребер жесткости снизу
        /// </summary>
        public double StiffenerBottomCount
        {
            get => FemDimensions[13];
            set
            {
                if(value>0)
                    FemDimensions[13] = value;
            }
        }

        /// <summary>
        /// Расстояние между продольными (горизонтальными) ребрами жесткости с левой стороны
        /// </summary>
        public double DistanceBetweenLeftStiffeners => H / (StiffenerLeftCount + 1.0);

        /// <summary>
        /// Расстояние между продольными (горизонтальными) ребрами жесткости с правой стороны
        /// </summary>
        public double DistanceBetweenRigthStiffeners => H / (StiffenerRightCount + 1.0);

        /// <summary>
        /// Расстояние между вертикальными ребрами жесткости сверху
        /// </summary>
        public double DistanceBetweenTopStiffeners => (2 * DistanceBetweenTopRailsDivBy2 - Tright - Tleft) / (StiffenerTopCount + 1.0);

        /// <summary>
        /// Расстояние между вертикальными ребрами жесткости cнизу
        /// </summary>
        public double DistanceBetweenBottomStiffeners => (2 * DistanceBetweenTopRailsDivBy2 - Tright - Tleft) / (StiffenerBottomCount + 1.0);

        /// <summary>
        /// Расстояние между правым и левым ребром жесткости вдоль продольных ребер, верхних и нижних ребер
        /// </summary>
        public double DistanceBetweenTopRailsDivBy2 => W / 2;

        /// <summary>
        /// Возвращает тощину в зависимости от индекса КО (верхний, нижний, левый, правый)
        /// </summary>
        public override List<double> GetThicknessesForEachPart()
        {
            // The order is top, bottom, left, right, and callers that pick a thickness by part
            // index rely on it.
            return new List<double> { Ttop, Tbottom, Tleft, Tright };
        }

        #endregion 

        #region protected
       
        /// <summary>
        /// Задаёт некоторые начальные данные формы КЭ
        /// </summary>
        protected override void InitDimensionsNames()
        {
            #region
            // Fourteen labels, the same count as the FemDimensions slots; labels are tied to
            // dimensions only by their position in this array.
            DimensionsNames = new String[]
            {
                 SharedResources.Properties.Resources.Report_Width,
                 SharedResources.Properties.Resources.Wind_Height,
                 "Tower "+SharedResources.Properties.Resources.Report_Width,
                 "Tower "+SharedResources.Properties.Resources.Wind_Height,
                 "Tower thickness vertical",
                 "Tower thickness horizontal",
                 "Tright",
                 "Tleft",
                 "Tbot",
                 "Ttop",
                "n4 (# bottom stiffeners)",
                 "n1 (# left stiffeners)",
                 "n2 (# top stiffeners)",
                 "n3 (# right stiffeners)",
            };
            #endregion
        }

       
        #endregion

        #region ctor

        /// <summary>
        /// Both stiffener profiles start as StiffenerI bound to the same drawer that later draws
        /// the main area.
        /// </summary>
        public FemShapeWithStiffenersAndTowers(IShapeDrawer drawer) : base("")
        {
            _drawer = drawer;
            HorizontalStiffener = new StiffenerI(drawer);
            VerticalStiffener = new StiffenerI(drawer); 
            // The array has to exist before the setters below run, since each writes a fixed
            // index; every slot starts at zero, and the positive-only setters leave it at zero for
            // non-positive input.
            FemDimensions= new double[14];
            H = 3.86;
            W = 1.7;
            HTower = 0.35;
            WTower = 0.17;
            ThorizontalTower = 0.019;
            TverticalTower= 0.019;
            // 12 / 1000.0 gives 0.012; the floating-point divisor avoids integer division to 0,
            // which the setter would ignore.
            Tbottom = 12 / 1000.0;
            Ttop = 12 / 1000.0;
            Tleft = 12 / 1000.0;
            Tright = 12 / 1000.0;
            StiffenerLeftCount = 6;
            StiffenerRightCount = 3;
            StiffenerTopCount = 6;
            StiffenerBottomCount = 3;
        }

        /// <summary>
        /// Takes every dimension from the parameters struct; the int counts widen to double, and
        /// any zero or negative entry is skipped by the setters, so its slot keeps the 0 of the new
        /// array.
        /// </summary>
        public FemShapeWithStiffenersAndTowers(IShapeDrawer drawer, ShapeParametersWithStiffenersAndTowers parameters) : base("")
        {
            _drawer = drawer;
            HorizontalStiffener = new StiffenerI(drawer);
            VerticalStiffener = new StiffenerI(drawer);
            FemDimensions = new double[14];
            H = parameters.Height;
            W = parameters.Width;
            HTower = parameters.TowerHeight;
            WTower = parameters.TowerWidth;
            ThorizontalTower = parameters.ThicknessTowerHorizontal;
            TverticalTower = parameters.ThicknessTowerVertical;
            Tbottom = parameters.Tbottom;
            Ttop = parameters.Ttop;
            Tleft = parameters.Tleft;
            Tright = parameters.Tright;
            StiffenerLeftCount = parameters.StiffenerLeftCount;
            StiffenerRightCount = parameters.StiffenerRightCount;
            StiffenerTopCount = parameters.StiffenerTopCount;
            StiffenerBottomCount = parameters.StiffenerBottomCount;
        }

       
        #endregion
        
        #region Data

        /// <summary>
        /// Layout after the base data: StiffenerTopCount, the vertical stiffener's type as an int
        /// and its property values, StiffenerLeftCount, the horizontal stiffener's type and values,
        /// then the right and bottom counts. LoadData reads this exact order, so any change here
        /// must be mirrored there.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            binaryWriter.Write(StiffenerTopCount);
            binaryWriter.Write((int)VerticalStiffener.Type);
            foreach (var value in VerticalStiffener.GetProperties)
            {
                binaryWriter.Write(value);
            }
            binaryWriter.Write(StiffenerLeftCount);
            binaryWriter.Write((int)HorizontalStiffener.Type);
            foreach (var value in HorizontalStiffener.GetProperties)
            {
                binaryWriter.Write(value);
            }
            binaryWriter.Write(StiffenerRightCount);
            binaryWriter.Write(StiffenerBottomCount);
            return true;
        }

      
        /// <summary>
        /// Reads the layout Save writes. Each stiffener is recreated from its stored type code, and
        /// exactly as many doubles are read as the new object's GetProperties array holds, so the
        /// stored values must match the length for that profile type.
        /// </summary>
        public override bool LoadData(BinaryReader binaryReader)
        {
            base.LoadData(binaryReader);
            // Counts go through the positive-only setters, so a stored 0 leaves the current count
            // in place.
            StiffenerTopCount = binaryReader.ReadDouble();
            var stiffener = (StiffenersType)binaryReader.ReadInt32();
            // A fresh stiffener object replaces the old one, and its property array is then filled
            // in place through GetProperties.
            var type = ConvertEnumToIStiffener(stiffener, _drawer);
            VerticalStiffener = type;

            for (int i = 0; i < VerticalStiffener.GetProperties.Length; i++)
            {
                VerticalStiffener.GetProperties[i] = binaryReader.ReadDouble();
            }
            StiffenerLeftCount = binaryReader.ReadDouble();
            var stiffener2 = (StiffenersType)binaryReader.ReadInt32();
            var type2 = ConvertEnumToIStiffener(stiffener2, _drawer);
            HorizontalStiffener = type2;
            for (int i = 0; i < HorizontalStiffener.GetProperties.Length; i++)
            {
                HorizontalStiffener.GetProperties[i] = binaryReader.ReadDouble();
            }
            // The right and bottom counts are read only while the stream still has bytes; data
            // that ends after the horizontal stiffener keeps the current right and bottom counts,
            // for example those set by the constructor.
            if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
            {
                StiffenerRightCount = binaryReader.ReadDouble();
            }
            if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
            {
                StiffenerBottomCount = binaryReader.ReadDouble();
            }
            return true;
        }

        /// <summary>
        /// Clones through the base, then gives the copy the results of each stiffener's own Clone
        /// instead of the original stiffener references.
        /// </summary>
        public override Object Clone()
        {
            var result = (FemShapeWithStiffenersAndTowers)base.Clone();
            result.HorizontalStiffener = HorizontalStiffener.Clone();
            result.VerticalStiffener = VerticalStiffener.Clone();
            return result; 
        }

        /// <summary>
        /// Преобразует формат хранения тела стенки в формат хранения стенки
        /// </summary>
        /// <param name="stiffener">Тело стенки</param>
        /// <returns>Стенка</returns>
        private static IStiffener ConvertEnumToIStiffener(StiffenersType stiffener, IShapeDrawer drawer)
        {
            switch (stiffener)
            {
                case StiffenersType.ShapedLStiffener: { return new StiffenerL(drawer); }
                case StiffenersType.ShapedIStiffener: { return new StiffenerI(drawer); }
                case StiffenersType.ShapedTStiffener: { return new StiffenerT(drawer); }

            }
            // Any other code gives null.
            return null;
        }

        #endregion

        /// <summary>
        /// Returns the four edges of a closed rectangle, p1 to p2 to p3 to p4 and back to p1,
        /// centred on the origin in the plane Z = center.Z; center's X and Y are not used. The size
        /// comes from Width and Height, not from this class's H and W. Example: Width 2 and Height
        /// 1 give corners (-1,-0.5), (1,-0.5), (1,0.5), (-1,0.5).
        /// </summary>
        public List<PointPair> GetPointPairs(Point3D center)
        {
            var p1 = new Point3D(-Width / 2, -Height / 2, center.Z);
            var p2 = new Point3D(Width / 2, -Height / 2, center.Z);
            var p3 = new Point3D(Width / 2, Height / 2, center.Z);
            var p4 = new Point3D(-Width / 2, Height / 2, center.Z);
            var result = new List<PointPair>
            {
                new PointPair(p1, p2),
                new PointPair(p2, p3),
                new PointPair(p3, p4),
                new PointPair(p4, p1),
            };
            return result;
        }

        /// <summary>
        /// Builds eight rectangular plates as four-corner lists in local coordinates, x across the
        /// width W and y along the height H, all at z 0, then turns, shifts and draws each as a
        /// surface. The bottom and top plates run from the outer face of the left wall, x = -W/2 -
        /// Tleft, to x = W/2 - WTower + TverticalTower; with the defaults that is from -0.862 to
        /// 0.699.
        /// </summary>
        private void DrawMainArea(double offsetX = 0, double offsetY = 0)
        {
            var usedRectPoints = new List<double[]>()
            {
                new[] {-W / 2.0 - Tleft,-H/2.0,0.0},
                new[] {W/2.0-WTower+TverticalTower,-H/2.0,0.0},
                new[] {W/2.0-WTower+TverticalTower,-H/2.0+Tbottom,0.0},
                new[] {-W/2.0-Tleft,-H/2.0+Tbottom,0.0},
            };
            // Tower strip beside the bottom plate, from the plate's right end to x = W/2,
            // ThorizontalTower thick, with its top edge level with the plate's inner face at y =
            // -H/2 + Tbottom.
            var usedTowerRectPoints = new List<double[]>()
            {
                new[] {W/2.0-WTower+TverticalTower,-H/2.0-ThorizontalTower+Tbottom,0.0},
                new[] {W/2.0,-H/2.0-ThorizontalTower+Tbottom,0.0},
                new[] {W/2.0,-H/2 + Tbottom,0.0},
                new[] {W/2.0-WTower+TverticalTower,-H/2 + Tbottom,0.0},
            };
            // The left wall fills the height between the bottom and top plates, from y = -H/2 +
            // Tbottom to H/2 - Ttop, lying Tleft thick outside x = -W/2.
            var usedLeftRectPoints = new List<double[]>()
            {
                new[] {-W / 2.0 - Tleft,-H/2.0+Tbottom,0.0},
                new[] {-W / 2.0,-H/2.0+Tbottom,0.0},
                new[] {-W / 2.0,H/2.0-Ttop,0.0},
                new[] {-W/2.0-Tleft,H/2.0-Ttop,0.0},
            };
            // The top plate spans y from H/2 - Ttop to H/2, over the same x range as the bottom
            // plate.
            var usedTopRectPoints = new List<double[]>()
            {
                new[] {-W/2.0-Tleft,H/2.0-Ttop,0.0},
                new[] {W/2.0-WTower+TverticalTower,H/2.0-Ttop,0.0},
                new[] {W/2.0-WTower+TverticalTower,H/2.0,0.0},
                new[] {-W/2.0-Tleft,H/2.0,0.0},
            };
            // Counterpart of the lower tower strip: it stands on y = H/2 - Ttop and is
            // ThorizontalTower tall, so with the defaults its upper edge is at H/2 + 0.007.
            var usedTopTowerRectPoints = new List<double[]>()
            {
                new[] {W/2.0,H/2.0+ThorizontalTower-Ttop,0.0},
                new[] {W/2.0-WTower+TverticalTower,H/2.0+ThorizontalTower-Ttop,0.0},
                new[] {W/2.0-WTower+TverticalTower,H/2.0-Ttop,0.0},
                new[] {W/2.0,H/2.0-Ttop,0.0},
            };
            // Upper tower wall, TverticalTower thick outside x = W/2; its height is (HTower -
            // ThorizontalTower)/2 + (HTower + ThorizontalTower)/2 = HTower. With the defaults it
            // spans y from 1.7525 to 2.1025.
            var usedTowerRectPoints2 = new List<double[]>()
            {
                new[] {W/2.0,H/2.0-(HTower-ThorizontalTower)/2.0-Ttop,0.0},
                new[] {W/2.0+TverticalTower,H/2.0-(HTower-ThorizontalTower)/2.0-Ttop,0.0},
                new[] {W/2.0+TverticalTower,H/2.0+(HTower+ThorizontalTower)/2.0-Ttop,0.0},
                new[] {W/2.0,H/2.0+(HTower+ThorizontalTower)/2.0-Ttop,0.0},
            };
            // The right wall is Tright thick outside x = W/2 and ends where the two tower walls
            // begin; with the defaults it spans y from -1.7525 to 1.7525.
            var usedRightRectPoints = new List<double[]>()
            {
                new[] {W/2.0,-H/2.0 + (HTower - ThorizontalTower)/2.0+Tbottom,0.0},
                new[] {W/2.0+Tright,-H/2.0 + (HTower - ThorizontalTower)/2.0+Tbottom,0.0},
                new[] {W/2.0+Tright,H/2.0-(HTower -ThorizontalTower )/2.0-Ttop,0.0},
                new[] {W/2.0,H/2.0-(HTower -ThorizontalTower )/2.0-Ttop,0.0},
            };
            // Lower tower wall, the mirror of the upper one: with the defaults it runs from y =
            // -1.7525 down to -2.1025, again HTower long.
            var usedTowerRightRectPoints = new List<double[]>()
            {
                new[] {W/2.0,-H/2.0 + (HTower - ThorizontalTower)/2.0+Tbottom,0.0},
                new[] {W/2.0+TverticalTower,-H/2.0 + (HTower - ThorizontalTower)/2.0+Tbottom,0.0},
                new[] {W/2.0+TverticalTower, -H/2.0 - (HTower+ThorizontalTower )/2.0+Tbottom,0.0},
                new[] {W/2.0,-H/2.0 - (HTower+ThorizontalTower)/2.0 + Tbottom,0.0},
            };
            // All eight lists go through the same transform so the plates stay aligned with each
            // other; the drawing order below does not depend on this order.
            usedRectPoints = Rotate90AndShift(usedRectPoints, offsetX, offsetY);
            usedTowerRectPoints = Rotate90AndShift(usedTowerRectPoints, offsetX, offsetY);
            usedLeftRectPoints = Rotate90AndShift(usedLeftRectPoints, offsetX, offsetY);
            usedTopTowerRectPoints = Rotate90AndShift(usedTopTowerRectPoints, offsetX, offsetY);
            usedTopRectPoints = Rotate90AndShift(usedTopRectPoints, offsetX, offsetY);
            usedTowerRightRectPoints = Rotate90AndShift(usedTowerRightRectPoints, offsetX, offsetY);
            usedRightRectPoints = Rotate90AndShift(usedRightRectPoints, offsetX, offsetY);
            usedTowerRectPoints2 = Rotate90AndShift(usedTowerRectPoints2, offsetX, offsetY);

            // Each DrawSurface call adds a surface to the drawer; CalculateShape finds these
            // afterwards by comparing surface ids before and after drawing.
            _drawer.DrawSurface(usedRectPoints);
            _drawer.DrawSurface(usedTowerRectPoints);
            _drawer.DrawSurface(usedLeftRectPoints);
            _drawer.DrawSurface(usedTopRectPoints);
            _drawer.DrawSurface(usedTopTowerRectPoints);
            _drawer.DrawSurface(usedTowerRightRectPoints);
            _drawer.DrawSurface(usedRightRectPoints);
            _drawer.DrawSurface(usedTowerRectPoints2);
        }

        /// <summary>
        /// Maps (x, y, z) to (-y + offsetX, x + offsetY, z), a quarter turn counterclockwise about
        /// the z axis followed by a shift. Example with no offset: (1, 2, 0) becomes (-2, 1, 0).
        /// New arrays are returned and the input lists are left unchanged.
        /// </summary>
        private List<double[]> Rotate90AndShift(List<double[]> data,double offsetX, double offsetY)
        {
            return data.Select(d => new[] { -d[1] + offsetX, d[0] + offsetY, d[2] }).ToList();
        }

        /// <summary>
        /// Draws StiffenerLeftCount stiffeners with -W/2 as the second argument and
        /// OrientDirection.Right, stepping the first argument by H / (count + 1). With H 3.86 and 6
        /// stiffeners the step is about 0.551, so the first argument goes from -1.379 for i = 0 to
        /// 1.379 for i = 5, evenly spaced and clear of both ends.
        /// </summary>
        private void DrawStiffenersAtBottom(IStiffener stiffener, double offsetX = 0, double offsetY = 0)
        {
            for (int i = 0; i < StiffenerLeftCount; i++)
            {
                stiffener.DrawStiffener(-(H / 2 - (i + 1) * DistanceBetweenLeftStiffeners), -W / 2, OrientDirection.Right, offsetX, offsetY);
            }
        }

        /// <summary>
        /// Same pattern with StiffenerRightCount, W/2 and OrientDirection.Left; with H 3.86 and 3
        /// stiffeners the step is 0.965 and the first argument takes -0.965, 0 and 0.965.
        /// </summary>
        private void DrawStiffenersAtTop(IStiffener stiffener, double offsetX = 0, double offsetY = 0)
        {
            for (int i = 0; i < StiffenerRightCount; i++)
            {
                stiffener.DrawStiffener(-(H / 2 - (i + 1) * DistanceBetweenRigthStiffeners), W / 2, OrientDirection.Left, offsetX, offsetY);
            }
        }

        /// <summary>
        /// Uses StiffenerTopCount: the first argument stays at -H/2 + Ttop and the second steps
        /// down from W/2 by (W - Tright - Tleft) / (count + 1). With the defaults the step is 1.676
        /// / 7, about 0.2394, so the second argument goes 0.6106, 0.3711 and so on down to -0.5866.
        /// </summary>
        private void DrawStiffenersAtLeft(IStiffener stiffener, double offsetX = 0, double offsetY = 0)
        {
            for (int i = 0; i < StiffenerTopCount; i++)
            {
                stiffener.DrawStiffener(-H / 2 + Ttop, W / 2 - (i + 1) * DistanceBetweenTopStiffeners, OrientDirection.Up, offsetX, offsetY);
            }
        }

        /// <summary>
        /// Uses StiffenerBottomCount with the first argument at H/2 - Tbottom and
        /// OrientDirection.Down; with the defaults the step is 1.676 / 4 = 0.419, giving 0.431,
        /// 0.012 and -0.407.
        /// </summary>
        private void DrawStiffenersAtRight(IStiffener stiffener, double offsetX = 0, double offsetY = 0)
        {

            for (int i = 0; i < StiffenerBottomCount; i++)
            {
                stiffener.DrawStiffener(H / 2 - Tbottom, W / 2 - (i + 1) * DistanceBetweenBottomStiffeners, OrientDirection.Down, offsetX, offsetY);
            }
        }

       

        /// <summary>
        /// Рассчитывает массив точек для отрисовки формы КЭ
        /// </summary>
        /// <param name="propertyId">ID свойства КЭ для которой рисуется форма</param>
        public override bool CalculateShape(int propertyId, string description)
        {
            // Surface ids are captured before drawing so that the set difference afterwards picks
            // out the surfaces added in between.
            var areaIds = _drawer.GetAllSurfaceIds();

            // Index 0 of the offset is the X shift and index 1 the Y shift, and both are passed to
            // every drawing step.
            var offsetAll = GetOffsetXy(propertyId, _drawer);
            var offsetX = offsetAll[0];
            var offsetY = offsetAll[1];

            // All points built here have z 0, and they are drawn after the working plane is set to
            // XY.
            _drawer.SetWorkPlaneXy();
            // HorizontalStiffener is drawn with the top and bottom counts and VerticalStiffener
            // with the right and left counts, after the main area.
            try
            {
                DrawMainArea(offsetX, offsetY);
                DrawStiffenersAtLeft(HorizontalStiffener, offsetX,offsetY);
                DrawStiffenersAtRight(HorizontalStiffener, offsetX, offsetY);
                DrawStiffenersAtTop(VerticalStiffener, offsetX, offsetY);
                DrawStiffenersAtBottom(VerticalStiffener, offsetX, offsetY);
            }
            catch (Exception)
            {
                // Any exception ends the call with false; surfaces already drawn stay in the
                // drawer and are not registered for the property.
                return false;
            }
           
            var areaIdsNew = _drawer.GetAllSurfaceIds();
            // Except also drops duplicate ids. The resulting surfaces become the property's shape
            // under the given description.
            var newSurfacesIds = areaIdsNew.Except(areaIds);
            _drawer.CreateNewShapeForProperty(propertyId, newSurfacesIds.ToList(), description,true);
            // Property data is fetched only after the new shape is registered, with the same
            // property id and drawer.
            GetProperties(propertyId, _drawer);
            return true;
        }


        /// <summary>
        /// Задаёт данные из другой формы в текущую
        /// </summary>
        /// <param name="shape">Форма из которой будут взяты данные</param>
        public override void CopyData(IShape shape)
        {
            // The base copies its data first; the stiffeners are cloned only when the source is
            // this same shape type, otherwise the current ones stay.
            base.CopyData(shape);
            if (shape is FemShapeWithStiffenersAndTowers shape2)
            {
                HorizontalStiffener = shape2.HorizontalStiffener.Clone();
                VerticalStiffener = shape2.VerticalStiffener.Clone();
            }
        }



    }
    /// <summary>
    /// Используемые геометрические параметры формы КЭ
    /// </summary>
    public struct ShapeParametersWithStiffenersAndTowers
    {
        /// <summary>
        /// Plain value holder for the second constructor, where every value passes through the
        /// positive-only setters.
        /// </summary>
        public double Height { get; set; }
        public double Width { get; set; }
        public double TowerHeight { get; set; }
        public double TowerWidth { get; set; }
        public double ThicknessTowerHorizontal { get; set; }
        public double ThicknessTowerVertical { get; set; }
        public double Tbottom { get; set; }
        public double Ttop { get; set; }
        public double Tleft { get; set; }
        public double Tright { get; set; }
        /// <summary>
        /// Counts are int here but are stored as double in FemDimensions.
        /// </summary>
        public int StiffenerLeftCount { get; set; }
        public int StiffenerRightCount { get; set; }
        public int StiffenerTopCount { get; set; }
        public int StiffenerBottomCount { get; set; }
    }
}
