/*
 * Holds one plate recognised inside a panel of a finite-element model: its element ids, boundary
 * edges, corner nodes with their angles, a direction vector, length and width, and thickness and
 * yield taken from element properties. AnalyzeParameters drives recognition. It resets user
 * settings, builds the edges and the ordered outline, and picks the corners and their angles. It
 * then measures the plate by its longest side, or by the Crsh formulas for triangles and for
 * outlines of four or more corners, and finally retitles the plate and refreshes properties.
 * Automatic values and user overrides are stored side by side, and the effective length, width and
 * thickness prefer the override; length and width are also split into bays by the parametric
 * stiffener counts. Edit and Clone copy the full state, while the weighted-width methods project
 * the other plate edges onto a stiffener edge and sum a width measured from it.
 */
using DALTEDOR.ApplicationLevel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Property;
using ModelInterface.Material;
using ModelInterface.Stiffened_Panel_Finder;
using DALTEDOR.Model.Recognition;
using SharedResources;
using SharedResources.Properties;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using ModelInterface.Entity_Comparer;
using Common;

namespace DALTEDOR.Model.PanelFindersNew
{
    /// <summary>
    /// Besides the recognised geometry, a plate carries user overrides for title, length, width and
    /// thickness, material summaries, parametric stiffener counts, and coefficients that
    /// AreDimensionsSet requires to be non-zero.
    /// </summary>
    public class PanelFinderPlate : EntityIdTitle, IPanelFinderPlate, IEntityComparer<IPanelFinderPlate>
    {
        #region Поля

        /// <summary>
        /// Empty means no user title. In that case Title falls back to the base title and
        /// CorrectTitle may rebuild it. Edit copies this field directly, bypassing the UserTitle
        /// setter check.
        /// </summary>
        private string _userTitle = "";
        
        #endregion
        #region Свойства
        /// <summary>
        /// Ссылка на панель, к которой принадлежит данная пластина
        /// </summary>
        public IPanelFinderPanel OwnerPanel { get; set; }

        /// <summary>
        /// Ссылка на конструкцию (шпангоут, стрингер, переборку, платформу, кубрик, направляющую надстройки),
        /// к которой принадлежит данная пластина
        /// </summary>
        public IPanelFinderSection OwnerSection => ((IPanelFinderSectionEntity) OwnerPanel)?.OwnerSection;

        /// <summary>
        /// Получить короткое описание принадлежности пластины
        /// </summary>
        /// <returns>Строка типа: панель 10</returns>
        public string GetOwnerShortDescription()
        {
            // Returns an empty string when there is no owner section, which includes a null
            // OwnerPanel. OwnerSection casts OwnerPanel to IPanelFinderSectionEntity, so an owner
            // panel that does not implement that interface makes this throw InvalidCastException
            // instead.
            if (OwnerSection == null) return "";
            // Joins section and panel ids with a dot after the localized panel word: section 3 and
            // panel 7 give the resource text followed by " 3.7".
            return $@"{Resources.PF_Panel} {OwnerSection.Id}.{OwnerPanel.Id}";
        }

        /// <summary>
        /// Флаг, указывающий, что ширина и длина пластины задаются пользователем, а не автоматически
        /// </summary>
        public bool IsUserDefined { get; set; }

        public string UserTitle
        {
            get => _userTitle;
            set
            {
                // Assigning the text already shown by Title is ignored, so writing the displayed
                // automatic title back does not turn it into a user title. Any other value,
                // including null or empty, replaces the stored one, and null or empty makes Title
                // fall back to the base title.
                if (string.Equals(value, Title)) return;
                _userTitle = value;
            }
        }

        public override string Title
        {
            get
            {
                // A non-empty user title always wins. The setter below writes only the base title,
                // so while a user title is set, AddCenterCoordinateToTitle stores the user title
                // plus a suffix into the base title, yet reads still return the user title alone.
                return !string.IsNullOrEmpty(UserTitle) ? UserTitle : base.Title;
            }
            set => base.Title = value;
        }

        /// <summary>
        /// Получить описание типа сущности
        /// </summary>
        public override string EntityTypeDescription => Resources.PF_Plate;

        /// <summary>
        /// Длина
        /// </summary>
        public float? LengthUser
        {
            get => _lengthUser;
            set
            {
                _lengthUser = value;
                // A user length that IsEqual treats as equal to the automatic length is dropped to
                // null, so LengthUser is non-null only when it really overrides. Example: with
                // _length 2.5, setting 2.5 stores null and setting 2.6 keeps 2.6. The comparison
                // uses _length at the moment of assignment, so LengthOriginal must be set first
                // when both change.
                if (_lengthUser.HasValue && _lengthUser.GetValueOrDefault().IsEqual(_length))
                {
                    _lengthUser = null;
                }
            }
        }

        /// <summary>
        /// Длина до нарезки регулярными стрингерами
        /// </summary>
        public float LengthOriginal
        {
            // Writes the automatic length without re-checking LengthUser, so a user value that now
            // equals the new original is kept.
            get => _length;
            set => _length = value;
        }

        /// <summary>
        /// Длина панели
        /// </summary>
        public virtual float Length
        {
            get
            {
                // Splits the span into equal bays between parametric stiffeners: 3.0 with two
                // stiffeners gives 3.0 / 3 = 1.0, and with zero stiffeners the full 3.0. The value
                // -1 (panel not to be cut) skips the division, which also avoids dividing by -1 +
                // 1 = 0.
                if (StiffenersAlongLength >= 0) return LengthWithoutStiffeners/(StiffenersAlongLength + 1);
                return LengthWithoutStiffeners;
            }
        }

        /// <summary>
        /// Длина панели до разрезки регулярными стрингерами
        /// </summary>
        public float LengthWithoutStiffeners => LengthUser ?? _length;

        /// <summary>
        /// Ширина
        /// </summary>
        public float? WidthUser
        {
            get => _widthUser;
            set
            {
                _widthUser = value;
                // Same rule as LengthUser: a width equal to the automatic _width is stored as
                // null, e.g. _width 1.2 and value 1.2 give null.
                if (_widthUser.HasValue && _widthUser.GetValueOrDefault().IsEqual(_width))
                {
                    _widthUser = null;
                }
            }
        }

        /// <summary>
        /// Ширина панели до разрезки регулярными стрингерами
        /// </summary>
        public float WidthOriginal
        {
            get => _width;
            set => _width = value;
        }

        /// <summary>
        /// Ширина панели
        /// </summary>
        public virtual float Width
        {
            get
            {
                // Same bay split as Length: WidthWithoutStiffeners 2.4 with StiffenersAlongWidth 3
                // gives 2.4 / 4 = 0.6, while -1 keeps 2.4.
                if (StiffenersAlongWidth >= 0) return WidthWithoutStiffeners/(StiffenersAlongWidth + 1);
                return WidthWithoutStiffeners;
            }
        }

        /// <summary>
        /// Ширина панели до разрезки регулярными стрингерами
        /// </summary>
        public float WidthWithoutStiffeners => WidthUser ?? _width;
        
        /// <summary>
        /// Установить толщину
        /// </summary>
        public virtual void SetThickness(bool isUserDefined, float value)
        {
            // float.MinValue is the not-set marker for UserDefinedThickness. A user value equal to
            // OriginalThickness is turned back into the marker, so IsUserDefinedThickness stays
            // false for it. Example: original 10 and user 10 give the marker, while user 12 keeps
            // 12. Setting the original always clears any user thickness.
            if (isUserDefined)
            {
                UserDefinedThickness = value;
                if (UserDefinedThickness.IsEqual(OriginalThickness))
                {
                    UserDefinedThickness = float.MinValue;
                }
            }
            else
            {
                OriginalThickness = value;
                UserDefinedThickness = float.MinValue;
            }
        }

        /// <summary>
        /// Задана ли толщина пользователем
        /// </summary>
        public bool IsUserDefinedThickness => !UserDefinedThickness.IsEqual(float.MinValue);

        /// <summary>
        /// Получить реальную толщину пластины
        /// </summary>
        public virtual float GetThickness()
        {
            // Falls back to OriginalThickness, which is itself float.MinValue until
            // UpdateParameters or SetThickness sets it, so a plate without any thickness property
            // returns float.MinValue.
            return IsUserDefinedThickness ? UserDefinedThickness : OriginalThickness;
        }

        /// <summary>
        /// Единичный вектор направления в глобальной системе координат.
        /// null - если не задан
        /// </summary>
        public float[] Direction
        {
            get { return _direction; }
            set
            {
                _direction = value;
                // Null is stored as is and means undefined; any other array is normalised through
                // Vector.NormalizeVector. AnalyzeParameters and the constructor write _direction
                // directly instead of using this setter.
                if (_direction == null) return;
                Vector.NormalizeVector(ref _direction);
            }
        }

        /// <summary>
        /// Описание направления
        /// </summary>
        public string DirectionDescription
        {
            get
            {
                if (_direction == null)
                {
                    return "Not defined";
                }
                // Arrays with fewer than two components are reported like null; the formatted text
                // below reads three components.
                if (_direction.Length < 2)
                {
                    return "Not defined";
                }
                // Each component is rounded to three decimals and joined with ';' inside
                // parentheses, e.g. (0.7071, 0.7071, 0) gives (0.707;0.707;0). The numbers go
                // through string concatenation and so follow the current culture. GetHashCode
                // includes this text.
                return "(" + Direction[0].Round(3) + ";" + Direction[1].Round(3) + ";" + Direction[2].Round(3) + ")";
            }
        }

        /// <summary>
        /// Пластина является ли прямоугольной
        /// </summary>
        public bool IsRectangular
        {
            get
            {
                // Only plates with exactly four corner angles can qualify; a null CornerAngles
                // also gives false, because the null-conditional count is not equal to 4.
                if (CornerAngles?.Count != 4)
                {
                    return false;
                }
                var rightAngle = 0;
                for (var i = 0; i <= CornerAngles.Count - 1; i++)
                {
                    // CornerAngles are stored in radians by GetCornerNodesAngles and converted
                    // here. An angle counts when it lies within 0.01 degree of 90 or of 270, e.g.
                    // 1.5708 rad is about 90.0002 degrees and counts.
                    var angleDegrees = CornerAngles[i] * 180.0 / Math.PI;
                    if (angleDegrees >= 89.99 & angleDegrees <= 90.01)
                    {
                        rightAngle++;
                    }
                    if (angleDegrees >= 269.99 & angleDegrees <= 270.01)
                    {
                        rightAngle++;
                    }
                }
                // All four angles must count; three right angles and one of 89.9 degrees give
                // false.
                if (rightAngle != CornerAngles.Count)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Установлены ли размеры у пластины
        /// </summary>
        public bool AreDimensionsSet
        {
            get
            {
                // Dimensions count as set only when all of these hold: the direction exists with
                // at least two components; the effective Width and Length (after user overrides
                // and stiffener division) are non-zero at four decimals; and C1, C2, PsiX and PsiY
                // are all non-zero. Example: Width 0.00004 rounds to 0.0000 and gives false.
                if (_direction == null)
                {
                    return false;
                }
                if (_direction.Length < 2)
                {
                    return false;
                }
                if (Math.Round((double)Width, 4).IsZero() || Math.Round((double)Length, 4).IsZero())
                {
                    return false;
                }
                if (C1.IsZero() || C2.IsZero())
                {
                    return false;
                }
                if (PsiX.IsZero() || PsiY.IsZero())
                {
                    return false;
                }
                return true;
            }
        }


        /// <summary>
        /// Массив всех рёбер пластины (потенциальных граней)
        /// </summary>
        public List<PanelEdge> Edges { get; private set; } = new List<PanelEdge>();

        /// <summary>
        /// Тип сущности
        /// </summary>
        public override EntityType EntityType => EntityType.Plate;

        /// <summary>
        /// Исходная изотропная толщина
        /// </summary>
        public float OriginalThickness { get; set; } = float.MinValue;

        /// <summary>
        /// Задаваемая пользователем толщина
        /// </summary>
        public float UserDefinedThickness { get; set; } = float.MinValue;

        /// <summary>
        /// Предел текучести
        /// </summary>
        public float Yield { get; set; }

        /// <summary>
        /// Описание предела текучести (одно значение или диапазон)
        /// </summary>
        public string YieldDescription
        {
            get
            {
                // When all elements share one material, Yield is printed with invariant culture.
                // Otherwise the text marks it as the minimum, matching UpdateParameters, which
                // stores the lowest yield stress; that number follows the current culture.
                if (IsSameMaterial)
                {
                    return Yield.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    return Resources.PF_Min + " = " + Yield;
                }
            }
        }

        /// <summary>
        /// Описание толщины
        /// </summary>
        public string ThicknessDescription
        {
            get
            {
                // User thickness comes first, with the original shown in brackets. Otherwise a
                // single thickness property prints plainly, and several properties print the value
                // as a minimum because UpdateParameters stores the smallest T1.
                if (IsUserDefinedThickness)
                {
                    return UserDefinedThickness + " (" + Resources.PF_Original + ": " + Convert.ToString(OriginalThickness, System.Globalization.CultureInfo.InvariantCulture) + ")";
                }
                else if (IsSameProperty)
                {
                    return GetThickness().ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    return Resources.PF_Min + " = " + GetThickness();
                }
            }
        }

        /// <summary>
        /// Флаг для определения одного материала у пластины
        /// </summary>
        public bool IsSameMaterial { get; set; } = true;

        /// <summary>
        /// Флаг для определения одного свойства у пластины
        /// </summary>
        public bool IsSameProperty { get; set; } = true;

        /// <summary>
        /// Количество параметрических стрингеров на панели (по длине)
        /// Если 0 - параметрических стрингеров нет, если -1, то панель не будет нарезана, если больше 0, то параметрические стрингеры будут вставлены
        /// </summary>
        public int StiffenersAlongLength { get; set; } = 0;

        /// <summary>
        /// Количество параметрических стрингеров на панели (по ширине)
        /// Если 0 - параметрических стрингеров нет, если -1, то панель не будет нарезана, если больше 0, то параметрические стрингеры будут вставлены
        /// </summary>
        public int StiffenersAlongWidth { get; set; } = 0;

        /// <summary>
        /// Координаты углов пластины
        /// </summary>
        public List<double> CornerNodesCoordinates { get; set; } = new List<double>();

        /// <summary>
        /// Номера узлов,принадлежащие углам пластины
        /// </summary>
        public List<int> CornerNodes { get; private set; } = new List<int>();

        /// <summary>
        /// Углы в вершинах пластины
        /// </summary>
        public List<float> CornerAngles { get; private set; } = new List<float>();

        /// <summary>
        /// Номера элементов, принадлежащие пластине
        /// </summary>
        public List<int> ElementsIds { get; set; } = new List<int>();

        /// <summary>
        /// Коэффициент C1
        /// </summary>
        public float C1 { get; set; } = 1;

        /// <summary>
        /// Коэффициент C2
        /// </summary>
        public float C2 { get; set; } = 1.1f;

        /// <summary>
        /// Пси X
        /// </summary>
        public float PsiX { get; set; } = 1;

        /// <summary>
        /// Пси Y
        /// </summary>
        public float PsiY { get; set; } = 1;

        #endregion

        #region Конструкторы
        /// <summary>
        /// Used by Clone: every list starts empty, both thicknesses hold the float.MinValue marker,
        /// and direction is null until Edit copies state in.
        /// </summary>
        public PanelFinderPlate(int id) : base(id) { }

        public PanelFinderPlate(int id, string title, List<int> ids, List<int> cornerNodes, List<double> coordinates, List<float> cornerAngles, float length, float width, float[] direction,
            string description, IPanelFinderPanel ownerPanel) : base(id, title, description)
        {
            // ElementsIds keeps the caller's list object, while the three corner lists are copied
            // into this plate's own lists, so later changes to the caller's corner lists do not
            // affect the plate.
            ElementsIds = ids;
            OwnerPanel = ownerPanel;
            CornerNodes.Clear();
            CornerNodes.AddRange(cornerNodes);
            CornerNodesCoordinates.Clear();
            CornerNodesCoordinates.AddRange(coordinates);
            CornerAngles.Clear();
            CornerAngles.AddRange(cornerAngles);
            // Automatic dimensions are written to the fields directly, so no user length or width
            // is set.
            _length = length;
            _width = width;
            _direction = direction?.CloneArray();
            // A null direction stays null and the plate reports its direction as not defined;
            // otherwise the stored array is normalised.
            if (_direction != null)
            {
                Vector.NormalizeVector(ref _direction);
            }
        }
        #endregion

        #region Функционал
        /// <summary>
        /// Сделать копию
        /// </summary>
        public override void Edit(IEntityId newEntity)
        {
            // Base state is copied first; when the source is not a PanelFinderPlate, only that
            // base part is taken over.
            base.Edit(newEntity);
            var obj = newEntity as PanelFinderPlate;
            if (obj == null) return;
            
            // The field is copied directly so the UserTitle setter's comparison with Title cannot
            // drop it.
            _userTitle = obj._userTitle;
            // Originals are copied before user values because the LengthUser and WidthUser setters
            // compare against the current originals. In the reverse order, a user length equal to
            // this plate's old original would be discarded.
            LengthOriginal = obj.LengthOriginal;
            WidthOriginal = obj.WidthOriginal;
            LengthUser = obj.LengthUser;
            WidthUser = obj.WidthUser;
            Direction = obj.Direction?.CloneArray();
            // OwnerPanel is shared by reference, not copied.
            OwnerPanel = obj.OwnerPanel;

            // Raw values are copied, so the float.MinValue marker for an unset thickness carries
            // over unchanged.
            UserDefinedThickness = obj.UserDefinedThickness;
            OriginalThickness = obj.OriginalThickness;
            Yield = obj.Yield;
            IsUserDefined = obj.IsUserDefined;
            StiffenersAlongLength = obj.StiffenersAlongLength;
            StiffenersAlongWidth = obj.StiffenersAlongWidth;
            IsSameMaterial = obj.IsSameMaterial;
            IsSameProperty = obj.IsSameProperty;
            
            C1 = obj.C1;
            C2 = obj.C2;
            PsiX = obj.PsiX;
            PsiY = obj.PsiY;
            
            // Element ids get a new list and each edge is added through its Clone(), so adding or
            // removing ids or edges here does not change the source's lists.
            ElementsIds = new List<int>(obj.ElementsIds);
            Edges.Clear();
            foreach (var edge in obj.Edges)
            {
                Edges.Add(edge.Clone());
            }
            CornerNodes.Clear();
            CornerNodes.AddRange(obj.CornerNodes);
            CornerAngles.Clear();
            CornerAngles.AddRange(obj.CornerAngles);
            CornerNodesCoordinates.Clear();
            CornerNodesCoordinates.AddRange(obj.CornerNodesCoordinates);
        }

        /// <summary>
        /// Сделать копию
        /// </summary>
        public override IEntityId Clone()
        {
            // Builds an empty plate with id 0 and lets Edit copy all state from this one, so any
            // field Edit does not copy is not cloned either.
            var plate = new PanelFinderPlate(0);
            plate.Edit(this);
            return plate;
        }

        /// <summary>
        /// Анализ параметров пластины
        /// </summary>
        /// <param name="angleTolerance">Угол для определения границ пластины</param>
        /// <param name="isCrshMethod">Флаг использования алгоритмов ЦРШ для пластины (метод использует плошадь пластины)</param>
        public void AnalyzeParameters(IModel model, double angleTolerance, bool isCrshMethod)
        {
            // Recomputes everything from the mesh: user thickness, IsUserDefined, the coefficient
            // defaults and the stiffener counts are reset first. LengthUser and WidthUser are not
            // reset here, so a stored user length or width still overrides the recomputed size.
            UserDefinedThickness = float.MinValue;
            IsUserDefined = false;
            C1 = 1;
            C2 = 1.1f;
            PsiX = 1;
            PsiY = 1;
            StiffenersAlongLength = 0;
            StiffenersAlongWidth = 0;
            var newCorners = new List<int>();
            var newAngle = new List<float>();
            // The free outline edges of the plate's elements give the ordered boundary node ids
            // used to find corners and their neighbours.
            var freeEdges = RecognitionMethods.GetOutlineFreeEdges(model, ElementsIds, false);
            var borders = model.GetOrderedNodes(freeEdges, new HashSet<int>(ElementsIds));

            Edges.Clear();
            // Edges must be rebuilt before GetCornerNodesAngles, which takes its candidate corners
            // from the end nodes of Edges; angleTolerance is passed on to
            // PanelFinderRecognitionMethods.GetAllEdges.
            Edges = PanelFinderRecognitionMethods.GetAllEdges(model, new HashSet<int>(ElementsIds), angleTolerance);

            GetCornerNodesAngles(model, borders, newCorners, newAngle);
            // The starting values matter. FindDimensions returns without touching them for two or
            // fewer corners, leaving length and width 0 and direction null, and
            // CalculateByLongestEdge only accepts sides longer than the starting 0.
            float[] newVector = null;
            double newWidth = 0;
            double newLength = 0;
            FindDimensions(model, newCorners, newAngle, ref newVector, ref newWidth, ref newLength, isCrshMethod);
            _length = (float)newLength;
            _width = (float)newWidth;
            _direction = newVector;
            CornerNodes.Clear();
            CornerNodes.AddRange(newCorners);
            CornerNodesCoordinates.Clear();
            // Coordinates are flattened to x, y, z per corner node, which GetVertices reads back
            // in groups of three.
            CornerNodesCoordinates.AddRange(model.Nodes.GetEntities(CornerNodes).SelectMany(node => node.Xyz));
            CornerAngles.Clear();
            CornerAngles.AddRange(newAngle);

            // Each call appends another coordinate suffix to the current Title; CorrectTitle
            // rebuilds the base text before appending. UpdateParameters then refreshes thickness
            // and yield from element properties.
            AddCenterCoordinateToTitle(model);
            UpdateParameters(model);
        }

        /// <summary>
        /// Оставить ширину большей, чем длина в оригинальных размерах
        /// </summary>
        public void SwapAllDimensions(IModel model)
        {
            // Compares the effective sizes, after user overrides and stiffener division, and swaps
            // only when Width is larger, so afterwards Length is not smaller than Width. Example:
            // original length 2 and width 3 with no stiffeners become length 3 and width 2.
            if (Width > Length)
            {
                var tempWidth = WidthOriginal;
                var tempLength = LengthOriginal;
                var tempUWidth = WidthUser;
                var tempULength = LengthUser;
                var tempAl = StiffenersAlongLength;
                var tempAw = StiffenersAlongWidth;

                // Originals are swapped before user values because the user setters compare
                // against the current original. Stiffener counts move with their dimension, so the
                // bays keep the same size.
                WidthOriginal = tempLength;
                LengthOriginal = tempWidth;
                WidthUser = tempULength;
                LengthUser = tempUWidth;
                StiffenersAlongLength = tempAw;
                StiffenersAlongWidth = tempAl;

                // The direction is turned to the in-plane perpendicular so it follows the new
                // length axis.
                SwapDirection(model);
            }
        }

        /// <summary>
        /// Получить углы пластины
        /// </summary>
        /// <param name="model">Daltedor Модель</param>
        /// <param name="borderedNodesOrdered">Все граничные узлы пластины (углы и другие граничные узлы), упорядоченные</param>
        /// <param name="cornerNodes">Углы пластины</param>
        /// <param name="cornerAngles">Углы в углах пластины</param>
        private void GetCornerNodesAngles(IModel model,  List<int> borderedNodesOrdered, List<int> cornerNodes, List<float> cornerAngles)
        {
            // Элиминация вершин
            var cornersAll = (Edges.SelectMany(edge => new[] { edge.StartNodeId, edge.EndNodeId })).Distinct().ToList();
            // Maps each boundary node to its position in the ordered outline; Dictionary.Add
            // throws if the outline lists a node twice.
            var bordersSet = new Dictionary<int, int>();
            for (var i = 0; i < borderedNodesOrdered.Count; i++)
            {
                bordersSet.Add(borderedNodesOrdered[i], i);
            }

            // Candidate corners are the distinct end nodes of Edges; those not on the outer
            // boundary are skipped.
            foreach (var id in cornersAll)
            {
                var index = bordersSet.ContainsKey(id) ? bordersSet[id] : -1;
                if (index == -1)
                {
                    continue;
                }
                var nd = model.Nodes.GetById(id);
                INode prevNode;
                INode nextNode;
                // The outline is treated as closed, so the first node's previous neighbour is the
                // last node and the last node's next neighbour is the first.
                if (index == 0)
                {
                    prevNode = model.Nodes.GetById(borderedNodesOrdered[borderedNodesOrdered.Count - 1]);
                    nextNode = model.Nodes.GetById(borderedNodesOrdered[index + 1]);
                }
                else if (index == borderedNodesOrdered.Count - 1)
                {
                    prevNode = model.Nodes.GetById(borderedNodesOrdered[index - 1]);
                    nextNode = model.Nodes.GetById(borderedNodesOrdered[0]);
                }
                else
                {
                    prevNode = model.Nodes.GetById(borderedNodesOrdered[index - 1]);
                    nextNode = model.Nodes.GetById(borderedNodesOrdered[index + 1]);
                }
                if (prevNode == null || nd == null || nextNode == null)
                {
                    continue;
                }

                // Both vectors point from a neighbour to the corner, so the angle between them is
                // the angle between the two boundary segments meeting there. Example: corner
                // (0,0,0) with neighbours (1,0,0) and (0,1,0) gives vectors (-1,0,0) and (0,-1,0),
                // dot 0, angle pi/2; a node in the middle of a straight side gives pi.
                var prev = nd.Location - prevNode.Location;
                var next = nd.Location - nextNode.Location;
                // The sign returned by GetRotationalAngleInRadians is dropped, so stored angles
                // lie between 0 and pi.
                var angle = Math.Abs(GetRotationalAngleInRadians(prev.Xyz, next.Xyz));

                cornerNodes.Add(id);
                cornerAngles.Add((float)angle);
            }

            //Сортировка по id вершины
            var dict = new Dictionary<int, float>();
            for (var i = 0; i < cornerNodes.Count; i++)
            {
                // Keys are unique because the candidates were made distinct, so Add cannot throw
                // here.
                dict.Add(cornerNodes[i], cornerAngles[i]);
            }
            // Reorders the corners by their position along the outline, keeping each angle paired
            // with its node; later steps rely on consecutive corners being neighbours on the
            // boundary.
            dict = dict.OrderBy(pair => bordersSet[pair.Key]).ToDictionary(pair => pair.Key, pair => pair.Value);

            cornerNodes.Clear();
            cornerNodes.AddRange(dict.Keys.ToList());
            cornerAngles.Clear();
            cornerAngles.AddRange(dict.Values.ToList());
        }

        /// <summary>
        /// Получение угла между двумя векторами
        /// </summary>
        /// <param name="vectorFrom">Входящий вектор</param>
        /// <param name="vectorTo">Исходящий вектор</param>
        private static double GetRotationalAngleInRadians(double[] vectorFrom, double[] vectorTo)
        {
            // Both inputs are normalised so the dot product is the cosine directly.
            // Vector.CheckCosBoundaries is applied before Math.Acos, which returns NaN for
            // arguments outside -1..1.
            Vector.NormalizeVector(ref vectorFrom);
            Vector.NormalizeVector(ref vectorTo);
            var cos = Vector.CheckCosBoundaries(Vector.GetDotProduct3D(vectorFrom, vectorTo));
            var cross = Vector.GetCrossProduct3D(vectorFrom, vectorTo);
            var ang = Math.Acos(cos);
            // The cross result only supplies a sign, with zero counted as positive; when IsValue
            // rejects the product, the angle becomes 0.
            var sign = cross.IsZero() ? 1 : Math.Sign(cross);
            var res = ang * sign;
            if (!res.IsValue())
            {
                res = 0;
            }

            return res;
        }

        /// <summary>
        /// Определение размеров пластины
        /// </summary>
        private void FindDimensions(IModel model, List<int> cornerNodes, List<float> cornerAngles, ref float[] directionVector, ref double panelWidth, ref double panelLength, bool isCrshMethod)
        {
            //Если 2 угла, то размеры уже найдены
            if (cornerNodes.Count <= 2)
            {
                // With two or fewer corners nothing is computed, and the caller's starting values
                // stay in place.
                return;
            }

            // Without the Crsh flag, any corner count above two uses the longest side. With it,
            // triangles and plates with four or more corners have their own formulas.
            if (!isCrshMethod)
            {
                CalculateByLongestEdge(model, cornerNodes, out directionVector, ref panelWidth, ref panelLength);
            }
            // Если 3 углов, тогда берём за основание - наибольшую сторону, находим медиану этой стороны, получаем высоту
            // Длина и ширина определяется по формуле LW/4S
            // https://dxdy.ru/post347258.html#p347258
            else
            {
                if (cornerNodes.Count == 3)
                {
                    CalculateTrianglePlateByCrsh(model, cornerNodes, ref directionVector, ref panelLength, ref panelWidth);
                }
                else
                {
                    CalculateIrregularPlateByCrsh(model, cornerNodes, cornerAngles, ref directionVector, ref panelLength, ref panelWidth);
                }
            }
        }

        private void CalculateByLongestEdge(IModel model, List<int> cornerNodes, out float[] directionVector, ref double panelWidth, ref double panelLength)
        {
            //Нахождение самой длинной стороны
            var edges = new List<double>();
            // nds[i] holds the two corner ids of side i, with the closing side from the first to
            // the last corner stored at the final index.
            var nds = new List<int>[cornerNodes.Count];
            for (var i = 0; i <= cornerNodes.Count - 2; i++)
            {
                var nd1 = model.Nodes.GetById(cornerNodes[i]);
                var nd2 = model.Nodes.GetById(cornerNodes[i + 1]);
                var lng = (nd2.X - nd1.X) * (nd2.X - nd1.X) + (nd2.Y - nd1.Y) * (nd2.Y - nd1.Y) +
                          (nd2.Z - nd1.Z) * (nd2.Z - nd1.Z);
                lng = Math.Sqrt(lng);
                // Side lengths are rounded to six decimals so near-equal sides compare as equal;
                // ties keep the earlier side because only strictly longer sides replace the
                // current one.
                lng = Math.Round(lng, 6);
                edges.Add(lng);
                nds[i] = new List<int> { cornerNodes[i], cornerNodes[i + 1] };
            }
            var ndNext1 = model.Nodes.GetById(cornerNodes[0]);
            var ndNext2 = model.Nodes.GetById(cornerNodes[cornerNodes.Count - 1]);
            var lngEnd = (ndNext2.X - ndNext1.X) * (ndNext2.X - ndNext1.X) + (ndNext2.Y - ndNext1.Y) * (ndNext2.Y - ndNext1.Y) +
                         (ndNext2.Z - ndNext1.Z) * (ndNext2.Z - ndNext1.Z);
            lngEnd = Math.Sqrt(lngEnd);
            lngEnd = Math.Round(lngEnd, 6);
            edges.Add(lngEnd);
            nds[cornerNodes.Count - 1] = new List<int> { cornerNodes[0], cornerNodes[cornerNodes.Count - 1] };
            int index = 0;
            for (var i = 0; i <= edges.Count - 1; i++)
            {
                if (edges[i] <= panelLength)
                {
                    continue;
                }
                panelLength = edges[i];
                index = i;
            }
            // The direction runs along the longest side, from its first stored corner to its
            // second.
            var nd0 = model.Nodes.GetById(nds[index][0]);
            var nd3 = model.Nodes.GetById(nds[index][1]);
            directionVector = new[] { (float)(nd3.X - nd0.X), (float)(nd3.Y - nd0.Y), (float)(nd3.Z - nd0.Z) };
            Vector.NormalizeVector(ref directionVector);
            //Поиск самого удалённого узла от стороны, чтобы найти длину пластины
            var ndA = model.Nodes.GetById(nds[index][0]);
            var ndB = model.Nodes.GetById(nds[index][1]);
            var lengths = new List<double>();
            var lengthNds = new List<INode>();
            // The width is the largest distance from any corner node of the plate's elements, not
            // only the plate corners, to the line through the longest side. Example: a 4 by 2
            // rectangle gives length 4, width 2, and a direction along a 4-long side.
            var border = model.GetCornerNodesByElements(ElementsIds);
            foreach (var border1 in border)
            {
                if (border1 == ndA.Id || border1 == ndB.Id) continue;
                var ndAdd = model.Nodes.GetById(border1);
                lengths.Add(Math.Round(RecognitionMethods.PointToLineDistance(ndA, ndB, ndAdd),
                    6));
                lengthNds.Add(ndAdd);
            }
            INode ndLong = null;
            for (var i = 0; i < lengths.Count; i++)
            {
                if (lengths[i] <= panelWidth)
                {
                    continue;
                }
                panelWidth = lengths[i];
                ndLong = lengthNds[i];
            }
            // панель ещё не правильно расположена
            if (panelWidth > panelLength && ndLong != null)
            {
                var tmp = panelLength;
                panelLength = panelWidth;
                panelWidth = tmp;


                double lngLong =
                    Math.Sqrt((ndLong.X - ndA.X) * (ndLong.X - ndA.X) + (ndLong.Y - ndA.Y) * (ndLong.Y - ndA.Y) +
                              (ndLong.Z - ndA.Z) * (ndLong.Z - ndA.Z));
                lngLong = Math.Round(lngLong, 6);
                var lngInput = Math.Sqrt(lngLong * lngLong - panelLength * panelLength);
                var pointC = new[] { ndA.X + lngInput * directionVector[0], ndA.Y + lngInput * directionVector[1], ndA.Z + lngInput * directionVector[2] };

                directionVector = new[]
                {
                    (float) (ndLong.X - pointC[0]), (float) (ndLong.Y - pointC[1]), (float) (ndLong.Z - pointC[2])
                };
            }
            edges.Clear();
            lengths.Clear();
        }

        private void CalculateTrianglePlateByCrsh(IModel model, List<int> cornerNodes, ref float[] directionVector, ref double plateLength, ref double plateWidth)
        {
            // For each vertex, the distance to the midpoint of the opposite side (the median) is
            // measured. The longest median wins, with later vertices winning ties, and the
            // opposite side length is kept as width.
            var vertices = model.Nodes.GetEntities(cornerNodes).Select(node => node.Location).ToList();
            double maxDistance = double.MinValue;
            Location startPoint = null;
            Location pointBetweenVertices = null;
            var width = 0d;
            foreach (var vertex in vertices)
            {
                var otherVertices = vertices.Except(new[] { vertex }).ToArray();
                var interim = (otherVertices[0] + otherVertices[1]) / 2;
                var distance = Vector.Length(vertex.Xyz, interim.Xyz);
                if (distance >= maxDistance)
                {
                    maxDistance = distance;
                    startPoint = interim;
                    pointBetweenVertices = vertex;
                    width = Vector.Length(otherVertices[0].Xyz, otherVertices[1].Xyz);
                }
            }

            // Returns early, leaving the caller's values, when no vertex was processed.
            if (pointBetweenVertices == null || startPoint == null) return;

            // Worked example for vertices (0,0,0), (4,0,0) and (0,3,0): the longest median runs
            // from (4,0,0) to (0,1.5,0), 4.272, with opposite side 3. That gives area = 0.5 *
            // 4.272 * 3 = 6.408, plateW = 1.5, crselm = 0.4 * 1.5 / 4.272 + 0.6 = 0.740, width 1.5
            // / 0.740 = 2.03, and length 4.272 * 0.740 = 3.16. Dividing one and multiplying the
            // other by crselm keeps length times width equal to area.
            var plateL = maxDistance;
            var area = 0.5 * maxDistance * width;
            var plateW = area / plateL;
            var crselm = 0.4 * plateW / plateL + 0.6;
            var pWidth = plateW / crselm;
            var pLength = plateL * crselm;
            plateWidth = pWidth;
            plateLength = pLength;
            // The direction points from the chosen vertex to the midpoint of the opposite side.
            directionVector = (startPoint - pointBetweenVertices).Xyz.ConvertToFloat();
        }

        private void CalculateIrregularPlateByCrsh(IModel model, List<int> cornerNodes, List<float> cornerAngles, ref float[] directionVector, ref double plateLength, ref double plateWidth)
        {
            #region Get 4 vertices

            // Fewer than four corners cannot form the quadrilateral, so the caller's values stay
            // as they are.
            if (cornerNodes.Count < 4) return;
            var newCorners = new List<int>(cornerNodes);

            if (cornerNodes.Count > 4)
            {
                newCorners.Clear();

                while (newCorners.Count < 4)
                {
                    var otherCorners = cornerNodes.Except(newCorners).ToArray();
                    if (otherCorners.Length == 0)
                    {
                        break;
                    }

                    if (otherCorners.Length == 1)
                    {
                        newCorners.Add(otherCorners[0]);
                        break;
                    }
                    double maxDistance = double.MinValue;
                    int newCorner1 = 0;
                    int newCorner2 = 0;
                    for (int i = 0; i < otherCorners.Length - 1; i++)
                    {
                        var node1 = model.Nodes.GetById(otherCorners[i]);

                        for (int j = i + 1; j < otherCorners.Length; j++)
                        {
                            var node2 = model.Nodes.GetById(otherCorners[j]);
                            var distance = Vector.Length(node1.Xyz, node2.Xyz);
                            if (distance > maxDistance)
                            {
                                newCorner1 = node1.Id;
                                newCorner2 = node2.Id;
                                maxDistance = distance;
                            }
                        }
                    }
                    if (newCorner1 > 0)
                    {
                        newCorners.Add(newCorner1);
                    }
                    if (newCorner2 > 0)
                    {
                        newCorners.Add(newCorner2);
                    }
                }

                // Corners are reduced to four by average distance. Each corner's mean distance to
                // all others is computed once, then the corner with the smallest mean (the one
                // closest to the rest) is removed until four remain. Example: on a 4 by 2
                // rectangle with an extra node at (2,0), that node's mean is about 2.41 against
                // 3.12 for a true corner, so it is dropped.
                newCorners.Clear();
                var distances = new Dictionary<int, double>();
                for (int i = 0; i < cornerNodes.Count; i++)
                {
                    var cornerI = model.Nodes.GetById(cornerNodes[i]);
                    var distancesOfCornerI = new List<double>();
                    //Calc average distance from every node
                    for (int j = 0; j < cornerNodes.Count; j++)
                    {
                        var cornerJ = model.Nodes.GetById(cornerNodes[j]);
                        if (cornerI.Id == cornerJ.Id) continue;
                        var distance = Vector.Length(cornerI.Xyz, cornerJ.Xyz);
                        distancesOfCornerI.Add(distance);
                    }

                    if (distancesOfCornerI.Count > 0)
                    {
                        distances.Add(cornerI.Id, distancesOfCornerI.Average());
                    }

                }
                while (newCorners.Count < 4)
                {
                    if (distances.Values.Count == 0) break;
                    double minDistance = distances.Values.Min();
                    var valueOfMimDistance = distances.FirstOrDefault(pair => pair.Value.IsEqual(minDistance));

                    if (!valueOfMimDistance.Equals(new KeyValuePair<int, double>()))
                    {
                        distances.Remove(valueOfMimDistance.Key);
                    }
                    else
                    {
                        break;
                    }

                    // When exactly four remain, they become the kept corners and the loop ends; if
                    // a removal fails first, newCorners stays empty and the longest-side method is
                    // used below.
                    if (distances.Count == 4)
                    {
                        newCorners = new List<int>(distances.Keys);
                    }
                }
            }
            #endregion

            // Anything other than four kept corners falls back to the longest-side calculation
            // over all corners.
            if (newCorners.Count != 4)
            {
                CalculateByLongestEdge(model, cornerNodes, out directionVector, ref plateWidth, ref plateLength);
                return;
            }

            #region Calculate dimensions
            // Kept corners are put back in outline order. Edges joining two kept corners are
            // final; the others touch a dropped corner and are chained below.
            newCorners = newCorners.OrderBy(cornerNodes.IndexOf).ToList();
            var newCornersSet = new HashSet<int>(newCorners);
            var commonEdges = Edges.Where(edge => newCornersSet.Contains(edge.StartNodeId) && newCornersSet.Contains(edge.EndNodeId)).ToList();
            var otherEdges = Edges.Except(commonEdges).ToList();
            var referenceEdge = otherEdges.FirstOrDefault();
            otherEdges = otherEdges.Except(new[] { referenceEdge }).ToList();
            var edgesClosed = new List<PanelEdge>();
            edgesClosed.AddRange(commonEdges);
            // Chains edges through dropped corners. Starting from a reference edge, the edge
            // sharing its end at a dropped corner is joined by PanelEdge.ConnectEges, and the
            // chain is closed once both ends are kept corners. Example: kept A, B, C, D and
            // dropped E between B and C turn B-E and E-C into one edge B-C.
            while (otherEdges.Count > 0)
            {
                if (referenceEdge == null)
                {
                    referenceEdge = otherEdges.FirstOrDefault(edge =>
                      newCornersSet.Contains(edge.StartNodeId) || newCornersSet.Contains(edge.EndNodeId));
                    if (referenceEdge == null)
                    {
                        Logger.Log("Reference edge should not be null");
                    }
                }

                if (referenceEdge == null)
                {
                    break;
                }

                // The chain continues from the end that is not a kept corner: if the start is
                // kept, it continues at the end node.
                var cornerToCheck = newCornersSet.Contains(referenceEdge.StartNodeId)
                    ? referenceEdge.EndNodeId
                    : referenceEdge.StartNodeId;
                var anotherEdge =
                    otherEdges.FirstOrDefault(edgeLocal => IsOneCornerInEdge(cornerToCheck, edgeLocal) && !referenceEdge.Equals(edgeLocal));

                if (referenceEdge.Equals(anotherEdge))
                {
                    edgesClosed.Add(referenceEdge);
                    continue;
                }

                if (anotherEdge != null)
                {
                    var resultedEdge = PanelEdge.ConnectEges(referenceEdge, anotherEdge);
                    otherEdges = otherEdges.Except(new[] { anotherEdge, referenceEdge }).ToList();
                    if (newCornersSet.Contains(resultedEdge.StartNodeId) &&
                        newCornersSet.Contains(resultedEdge.EndNodeId))
                    {
                        edgesClosed.Add(resultedEdge);
                        referenceEdge = null;
                        continue;
                    }
                    otherEdges.Add(resultedEdge);
                    referenceEdge = resultedEdge;
                    continue;
                }

                // No edge continues the chain, so merging stops with whatever edges were closed.
                break;
            }

            var resultedEdges = new List<PanelEdge>(edgesClosed);
            foreach (var edge in resultedEdges)
            {
                // CalculateParameters is called on each closed edge before its Length and
                // locations are read below.
                edge.CalculateParameters(model);
            }

            if (resultedEdges.Count == 4)
            {
                // Четырёхугольник
                var edge1 = resultedEdges[0];
                // edge2 is the first edge for which edge1.IsEdgeConnectedByOneCorner is false and
                // is taken as the side opposite edge1; edge3 and edge4 are the remaining pair,
                // chosen the same way.
                var edge2 = resultedEdges.FirstOrDefault(edge => !edge1.IsEdgeConnectedByOneCorner(edge));
                var otherCouple = resultedEdges.Except(new[] { edge1, edge2 }).ToList();
                var edge3 = otherCouple.FirstOrDefault();
                var edge4 = otherCouple.FirstOrDefault(edge => !edge3.IsEdgeConnectedByOneCorner(edge));

                var lengthOne = edge1.Length + edge2.Length;
                var lengthTwo = edge3.Length + edge4.Length;
                Location pointFirst;
                Location pointSecond;
                // The pair of opposite sides with the smaller total length is used. The distance
                // between the midpoints of those two sides is the length and sets the direction,
                // and the width is the total element area divided by that length. Example: a 4 by
                // 2 rectangle gives sums 8 and 4, so the midpoints of the 2-long sides are 4
                // apart, giving length 4 and width 8 / 4 = 2.
                if (lengthOne < lengthTwo)
                {
                    pointFirst = RecognitionMethods.GetMidpointOfSpline(edge1.GetLocations(model));
                    pointSecond = RecognitionMethods.GetMidpointOfSpline(edge2.GetLocations(model));

                }
                else
                {
                    pointFirst = RecognitionMethods.GetMidpointOfSpline(edge3.GetLocations(model));
                    pointSecond = RecognitionMethods.GetMidpointOfSpline(edge4.GetLocations(model));
                }
                directionVector = (pointSecond - pointFirst).Xyz.ConvertToFloat();
                Vector.NormalizeVector(ref directionVector);
                plateLength = Vector.Length(pointFirst.Xyz, pointSecond.Xyz);
                var elementsArea = model.Elements.GetEntities(ElementsIds).Sum(element => element.CalculateArea());
                plateWidth = elementsArea / plateLength;
            }
            else
            {
                // Without four chained edges, the same rule is applied to straight lines between
                // the four kept corners, pairing sides 0-1 with 2-3 and 1-2 with 3-0.
                var nodes = model.Nodes.GetEntities(newCorners);
                var len1 = Vector.Length(nodes[0].Xyz, nodes[1].Xyz);
                var len2 = Vector.Length(nodes[1].Xyz, nodes[2].Xyz);
                var len3 = Vector.Length(nodes[2].Xyz, nodes[3].Xyz);
                var len4 = Vector.Length(nodes[3].Xyz, nodes[0].Xyz);
                var map1 = len1 + len3;
                var map2 = len2 + len4;
                Location point1;
                Location point2;
                if (map1 < map2)
                {
                    point1 = (nodes[0].Location + nodes[1].Location) / 2;
                    point2 = (nodes[2].Location + nodes[3].Location) / 2;
                }
                else
                {
                    point1 = (nodes[1].Location + nodes[2].Location) / 2;
                    point2 = (nodes[3].Location + nodes[0].Location) / 2;
                }
                directionVector = (point2 - point1).Xyz.ConvertToFloat();
                Vector.NormalizeVector(ref directionVector);
                plateLength = Vector.Length(point1.Xyz, point2.Xyz);
                var elementsArea = model.Elements.GetEntities(ElementsIds).Sum(element => element.CalculateArea());
                plateWidth = elementsArea / plateLength;
            }

            #endregion
        }

        private bool IsOneCornerInEdge(int cornerId, PanelEdge edge)
        {
            return cornerId == edge.StartNodeId || cornerId == edge.EndNodeId;
        }

        #region Панели сдназначенные для добавления стрингеров
        /// <summary>
        /// Задать параметрические стрингеры
        /// </summary>
        /// <param name="amountAlongLength">Кол-во продольных стрингеров</param>
        /// <param name="amountAmongWidth">Кол-во поперечных стрингеров</param>
        public void SetParametricStiffenersAmount(int amountAlongLength, int amountAmongWidth)
        {
            // The counts divide Length and Width into bays: 3 along the length gives Length =
            // LengthWithoutStiffeners / 4, while -1 leaves the full length.
            StiffenersAlongLength = amountAlongLength;
            StiffenersAlongWidth = amountAmongWidth;
        }
        #endregion
        /// <summary>
        /// Скопировать только размеры пластины
        /// </summary>
        public void CopyDimensionsFrom(IPanelFinderPlate sourcePlate)
        {
            // Originals are copied before user sizes so the user setters compare with the new
            // originals. Only sizes, direction, owner, yield, user thickness, coefficients and
            // IsUserDefined are copied; OriginalThickness, stiffener counts, elements, corners and
            // edges stay as they are.
            LengthOriginal = sourcePlate.LengthOriginal;
            WidthOriginal = sourcePlate.WidthOriginal;
            LengthUser = sourcePlate.LengthUser;
            WidthUser = sourcePlate.WidthUser;
            Direction = sourcePlate.Direction;
            OwnerPanel = sourcePlate.OwnerPanel;
            Yield = sourcePlate.Yield;
            UserDefinedThickness = sourcePlate.UserDefinedThickness;
            C1 = sourcePlate.C1;
            C2 = sourcePlate.C2;
            PsiX = sourcePlate.PsiX;
            PsiY = sourcePlate.PsiY;
            IsUserDefined = sourcePlate.IsUserDefined;
        }
        #region CRSH
        /// <summary>
        /// Проверка свободной кромки пластины.
        /// </summary>
        /// <returns>true, если кромка является свободной</returns>
        public bool IsFreeEdge(IModel model)
        {
            // At least two corners are needed to form a side.
            if (CornerNodes.Count < 2) return false;
            var elsOnPlate = new List<int>();
            elsOnPlate.AddRange(ElementsIds);
            var allNds1 = model.GetCornerNodesByElements(elsOnPlate).ToArray();
            // The element set is widened to every element touching a node of this plate, so
            // elements of neighbouring structure are counted at shared boundary nodes.
            elsOnPlate = model.GetElementsByNodes(allNds1).ToList();
            var ndIds = model.Nodes.GetEntities(allNds1);
            var ndsOnEdge = new List<INode>();
            // Collects the nodes lying on each straight side between consecutive corners, plus the
            // closing side from the first to the last corner; each side's list includes its two
            // corners.
            for (var i = 0; i < CornerNodes.Count - 1; i++)
            {
                var ndA = model.Nodes.GetById(CornerNodes[i]);
                var ndB = model.Nodes.GetById(CornerNodes[i + 1]);
                ndsOnEdge.AddRange(GetNodesOnLine(ndIds, ndA, ndB));
            }
            var ndAll = model.Nodes.GetById(CornerNodes[0]);
            var ndLast = model.Nodes.GetById(CornerNodes[CornerNodes.Count - 1]);
            ndsOnEdge.AddRange(GetNodesOnLine(ndIds, ndAll, ndLast));
            for (var i = 0; i < ndsOnEdge.Count; i++)
            {
                var elInNode = model.ElementsInNode[ndsOnEdge[i].Id];
                var commonEls = elInNode.IntersectWith(elsOnPlate);
                var countEls = commonEls.Count();
                // A node on a side with at most two elements around it marks that side as free,
                // and the first such node returns true. On a quad mesh, a node along a free border
                // touches two elements, while a border joined to other structure has more.
                if (countEls > 2) continue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Получение координаты вершин плстины лежащий в основе ЦРШ
        /// </summary>
        /// <returns>Список вершин</returns>
        public List<ILocation> GetVertices()
        {
            var vertices = new List<ILocation>();
            // Integer division ignores a trailing partial triple; 12 coordinates give four
            // vertices in corner order.
            var verticesAmount = CornerNodesCoordinates.Count / 3;

            for (int i = 0; i < verticesAmount; i++)
            {
                vertices.Add(new Location(CornerNodesCoordinates[i*3], CornerNodesCoordinates[i*3+1], CornerNodesCoordinates[i*3+2]));
            }

            return vertices;
        }

        /// <summary>
        /// Возвращает список узлов, расположенных на прямой
        /// </summary>
        /// <param name="nodes"> - полный  список узлов</param>
        /// <param name="ndA"> - узел начала прямой</param>
        /// <param name="ndB"> - узел конца прямой</param>
        private IEnumerable<INode> GetNodesOnLine(IReadOnlyList<INode> nodes, INode ndA, INode ndB)
        {
            // The end nodes are added first; isNodeOnLine rejects positions at the ends, so the
            // loop does not add them a second time.
            var result = new List<INode> { ndA, ndB };
            for (var i = 0; i <= nodes.Count - 1; i++)
            {
                if (isNodeOnLine(nodes[i], ndA, ndB))
                {
                    result.Add(nodes[i]);
                }
            }
            var resArr = result.ToArray();
            var d = new double[resArr.Length];
            var dx = ndB.X - ndA.X;
            var dy = ndB.Y - ndA.Y;
            var dz = ndB.Z - ndA.Z;
            for (var i = 0; i <= resArr.Length - 1; i++)
            {
                // Each node is keyed by its dot product with A->B, which grows along the line, so
                // sorting orders the nodes from A to B. Example: A (0,0,0), B (2,0,0) and node
                // (1,0,0) give keys 0, 4 and 2, so the order is A, node, B.
                d[i] = dx * resArr[i].X + dy * resArr[i].Y + dz * resArr[i].Z;
            }
            Array.Sort(d, resArr);
            return resArr;
        }

        /// <summary>
        /// Проверка принадлежности узла регрессивной прямой
        /// </summary>
        /// <param name="nd"> - исходный узел</param>
        /// <param name="ndA"> - узел начала прямой</param>
        /// <param name="ndB"> - узел конца прямой</param>
        private bool isNodeOnLine(INode nd, INode ndA, INode ndB)
        {
            // Differences are rounded to six decimals, so an axis of AB counts as zero when its
            // difference is below that resolution; e.g. a vertical line with an x difference of
            // 1e-9 uses the y or z ratio.
            const int roundLng = 6;
            var dlt = Math.Pow(0.1, roundLng);
            var x1 = Math.Round(nd.X - ndA.X, roundLng);
            var y1 = Math.Round(nd.Y - ndA.Y, roundLng);
            var z1 = Math.Round(nd.Z - ndA.Z, roundLng);
            var x2 = Math.Round(ndB.X - ndA.X, roundLng);
            var y2 = Math.Round(ndB.Y - ndA.Y, roundLng);
            var z2 = Math.Round(ndB.Z - ndA.Z, roundLng);
            // The node must lie on the line: its distance from AB, taken from the unrounded
            // coordinates, may be at most 1e-6 of AB's length.
            if (RecognitionMethods.PointToLineDistance(ndA, ndB, nd) > dlt * Math.Sqrt(x2 * x2 + y2 * y2 + z2 * z2))
            {
                return false;
            }
            // Example with A (0,0,0) and B (2,0,0): node (1,0,0) has ratio 0.5 and passes, while
            // node (2,0,0) has ratio 1 and fails. When AB has zero length every axis is zero, so
            // the ratio stays 0 and every node is rejected.
            var koef = 0d;
            // The ratio uses the first non-zero axis of AB; a node counts when the ratio lies
            // strictly between 1e-6 and 1 - 1e-6, which excludes the end nodes themselves.
            if (!x2.IsZero())
            {
                koef = x1 / x2;
            }
            else if (!y2.IsZero())
            {
                koef = y1 / y2;
            }
            else if (!z2.IsZero())
            {
                koef = z1 / z2;
            }
            return !(koef < dlt | koef > 1 - dlt);
        }
        #endregion
        /// <summary>
        /// Освободить ресурсы
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed lists are released: edges are disposed and the lists set to null, so
            // the plate must not be used afterwards apart from UpdateElements, which returns at
            // once.
            if (disposing)
            {
                ElementsIds = null;
                _direction = null;
                if (Edges != null)
                {
                    foreach (var edge in Edges)
                    {
                        edge?.Dispose();
                    }
                    Edges.Clear();
                    Edges = null;
                }
                if (CornerAngles != null)
                {
                    CornerAngles.Clear();
                    CornerAngles = null;
                }
                if (CornerNodes != null)
                {
                    CornerNodes.Clear();
                    CornerNodes = null;
                }
            }
        }
        #endregion

        #region Reinforcement

        /// <summary>
        /// Обновить параметры пластины
        /// </summary>
        public void UpdateParameters(IModel model)
        {
            // Thickness comes from properties exposing IThickness. Exactly one such property sets
            // IsSameProperty, and OriginalThickness takes the smallest T1, e.g. properties of 8
            // and 10 give 8 with IsSameProperty false. Without any thickness property, both values
            // keep their previous state.
            var properties = model.GetPropertiesByElements(ElementsIds).ToList();
            var allThicknesses = properties.OfType<IThickness>().ToArray();
            
            if (allThicknesses.Length > 0)
            {
                IsSameProperty = allThicknesses.Length == 1;
                OriginalThickness = (float)allThicknesses.Min(prop => prop.T1);
            }

            // Properties without a material map to id 0. Yield takes the smallest yield stress of
            // the materials found, and IsSameMaterial holds only when exactly one material is
            // found; with none, both keep their previous values.
            var materials = model.Materials.GetEntities(properties.Select(prop => prop.Material?.Id ?? 0).Distinct());
            if (materials.Count > 0)
            {
                IsSameMaterial = materials.Count == 1;
                Yield = (float)materials.Min(prop => prop.YieldStress);
            }
        }

        /// <summary>
        /// Обновить элементы пластины
        /// </summary>
        public void UpdateElements(IModel model, ref bool isChanged, IPanelFinderSettings settings)
        {
            // Nothing is updated for a plate whose lists were released by Dispose.
            if (ElementsIds == null || CornerNodes == null) return;
            var isEdgeReduced = false;
            // Keeps the ids of the elements GetEntities returns for the current ids; the edges
            // then refresh their nodes against the nodes of those elements.
            var newElems = model.Elements.GetEntities(ElementsIds).Select(element => element.Id).ToList();
            var nodes = model.GetNodesByElements(newElems);
            foreach (var panelEdge in Edges)
            {
                panelEdge.UpdateNodes(model, nodes);
            }

            // Walks backwards so RemoveAt does not shift unvisited indices, and removes the angle
            // at the same index to keep CornerNodes and CornerAngles parallel.
            for (var i = CornerNodes.Count - 1; i >= 0; i--)
            {
                if (model.Nodes.GetById(CornerNodes[i]) == null)
                {
                    CornerNodes.RemoveAt(i);
                    CornerAngles.RemoveAt(i);
                    isEdgeReduced = true;
                }
            }

            // isChanged is only ever raised here, never cleared, so one flag can collect changes
            // over many plates; it becomes true when elements disappeared or a corner was removed.
            if (!isChanged) isChanged = (ElementsIds.Count != newElems.Count) | isEdgeReduced;
            ElementsIds = newElems;
        }

        #endregion

        private float[] _direction;
        private float _width;
        private float _length;
        private float? _lengthUser;
        private float? _widthUser;


        public double[] GetCenterCoord(IModel model)
        {
            // Average node coordinate of the plate's elements, read below as x, y, z by index.
            return model.GetNodesAverageCoordinate(ElementsIds, MeshType.Element);
        }

        /// <summary>
        /// Добавить к заголовку координату центра
        /// </summary>
        public void AddCenterCoordinateToTitle(IModel model)
        {
            var coord = GetCenterCoord(model);
            // The suffix shows the two coordinates in the plane of the owning section: Y and Z for
            // frames, X and Z for longitudinal sections, X and Y for decks, and all three in
            // brackets for custom ones. Other types, or no owner section, leave Title unchanged.
            // Example: a frame plate centred at (10, 2.341, 5.678) gets " (Y = 2.34; Z = 5.68)".
            switch (OwnerSection?.Type)
            {
                case SectionType.Frame:
                    {
                        Title = $"{Title} (Y = {coord[1].Round(2)}; Z = {coord[2].Round(2)})";
                        break;
                    }
                case SectionType.Longitudinal:
                    {
                        Title = $"{Title} (X = {coord[0].Round(2)}; Z = {coord[2].Round(2)})";
                        break;
                    }
                case SectionType.Deck:
                    {
                        Title = $"{Title} (X = {coord[0].Round(2)}; Y= {coord[1].Round(2)})";
                        break;
                    }
                case SectionType.Custom:
                    {
                        Title = $"{Title} [{coord[0].Round(2)}; {coord[1].Round(2)}; {coord[2].Round(2)}]";
                        break;
                    }
            }
        }

        public void CorrectTitle(IModel model)
        {
            // A user title blocks automatic renaming. Otherwise the base title is rebuilt from the
            // section, panel and plate ids, so a repeated call does not pile up coordinate
            // suffixes. Missing owners leave empty parts, e.g. "Plate ..5".
            if (!string.IsNullOrEmpty(_userTitle)) return;
            Title = $"Plate {OwnerSection?.Id}.{OwnerPanel?.Id}.{Id}";
            AddCenterCoordinateToTitle(model);
        }

        public float GetWidthFromEdgeObsolete(IModel model, int cornerNodeId1, int cornerNodeId2)
        {
            // Zero node ids return 0. Otherwise the width is the largest distance, rounded to six
            // decimals, from any other corner node of the plate's elements to the line through the
            // two nodes, e.g. 2 for a 4 by 2 rectangle measured from a 4-long side. It is 0 when
            // no other node exists.
            if (cornerNodeId1 == 0 || cornerNodeId2 == 0) return 0;

            var ndA = model.Nodes.GetById(cornerNodeId1);
            var ndB = model.Nodes.GetById(cornerNodeId2);
            var direct = new[] { (float)(ndB.X - ndA.X), (float)(ndB.Y - ndA.Y), (float)(ndB.Z - ndA.Z) };
            Vector.NormalizeVector(ref direct);
            var border = model.GetCornerNodesByElements(ElementsIds);
            var lengths = new List<double>();
            foreach (var id in border)
            {
                if (id == ndA.Id || id == ndB.Id) continue;
                var ndAdd = model.Nodes.GetById(id);
                lengths.Add(Math.Round(RecognitionMethods.PointToLineDistance(ndA, ndB, ndAdd),
                    6));
            }
            if (lengths.Count == 0) return 0;
            var width = (float)lengths.Max();
            lengths.Clear();
            return width;
        }

        public float GetWidthFromEdge(IModel model, int edgeNodeIdStart, int edgeNodeIdEnd,
            IEnumerable<int> edgeNodeIds)
        {
            // Delegates to the weighted calculation.
            return GetWidthFromEdgeWeighted(model, edgeNodeIdStart, edgeNodeIdEnd, edgeNodeIds);
        }

        public float GetWidthFromEdgeWeighted(IModel model, int edgeNodeIdStart, int edgeNodeIdEnd,
            IEnumerable<int> edgeNodeIdsOrdered)
        {
            var nodeIdsSet = new HashSet<int>(edgeNodeIdsOrdered);

            if (nodeIdsSet.Count == 0)
            {
                // An empty node set, or any later step that cannot produce a width, returns the
                // constant 1.2345678E7F instead of a measured value.
                return 1.2345678E7F;
            }

            if (Edges.Count == 0)
            {
                // Edges are built on demand with tolerance 5 and kept on the plate, so this call
                // changes Edges for later users.
                Edges = Edges = PanelFinderRecognitionMethods.GetAllEdges(model, new HashSet<int>(ElementsIds), 5);
            }

            if (Edges.Count == 0)
            {
                return 1.2345678E7F;
            }

            var stiffenerEdgeSource = new PanelEdge(nodeIdsSet.ToList());
            stiffenerEdgeSource.CalculateParameters(model);
            // The common edge is the plate edge whose nodes all belong to the given set, or
            // failing that one that contains every node of the set. stiffenerEdgeSource, built
            // from the same nodes, is only used to exclude an edge equal to it from the width sum.
            var commonEdge = Edges.FirstOrDefault(edge => edge.NodesIds.All(nodeIdsSet.Contains));
            if (commonEdge == null)
            {
                commonEdge = Edges.FirstOrDefault(edge => edge.NodesIds.Intersect(nodeIdsSet).Count() == nodeIdsSet.Count);
            }

            if (commonEdge == null) return 1.2345678E7F;

            var restEdgesFull = Edges.Where(edge => !edge.Equals(commonEdge) && !edge.Equals(stiffenerEdgeSource)).ToArray();
            // The ordered nodes of the common edge that belong to the set give the stiffener's
            // first and last points; their straight distance is the projection width.
            var commonEdgeNodes = model.GetOrderedNodes(commonEdge.NodesIds.Where(nodeIdsSet.Contains), new HashSet<int>(ElementsIds));
            var commonEdgeNodeFirst = model.Nodes.GetById(commonEdgeNodes.FirstOrDefault()).Location;
            var commonEdgeNodeLast = model.Nodes.GetById(commonEdgeNodes.LastOrDefault()).Location;

            if (commonEdgeNodeFirst == null || commonEdgeNodeLast == null) return 1.2345678E7F;

            var widthProjectionStiffener = Vector.Length(commonEdgeNodeFirst.Xyz, commonEdgeNodeLast.Xyz);
            if (widthProjectionStiffener.IsZero()) return 1.2345678E7F;

            var weightedWidthValues = new List<double>();

            // Each other edge contributes its distance from the stiffener, weighted by how much of
            // the stiffener it overlaps. Example: a stiffener from (0,0,0) to (4,0,0) and an
            // opposite edge (0,2,0)-(4,2,0) give projections spanning the whole stiffener, koef 1,
            // centre (2,0,0), intersection (2,2,0) and contribution 2. A side edge from (0,0,0) to
            // (0,2,0) projects to one point, has koef 0 and is skipped, so the width is 2.
            foreach (var edge in restEdgesFull)
            {
                var projectedPointsOnStiffener1 = new Location(RecognitionMethods.ProjectPointOnLine(edge.StartLocation.Xyz, commonEdgeNodeFirst.Xyz, commonEdgeNodeLast.Xyz));
                var l11 = Vector.Length(projectedPointsOnStiffener1.Xyz, commonEdgeNodeFirst.Xyz);
                var l12 = Vector.Length(projectedPointsOnStiffener1.Xyz, commonEdgeNodeLast.Xyz);
                // Projections past either stiffener end are clamped to the nearer end. A point
                // more than the stiffener length from the first end and closer to the last moves
                // to the last; one more than that length from the last end moves to the first.
                // Example: edge end (-1,2,0) on a 4-long stiffener along x projects to (-1,0,0), 5
                // from the last end, and is clamped to (0,0,0).
                if (l11 > widthProjectionStiffener && l12 < l11)
                {
                    projectedPointsOnStiffener1 = (Location)commonEdgeNodeLast.Clone();
                }
                else if (l12 > widthProjectionStiffener)
                {
                    projectedPointsOnStiffener1 = (Location)commonEdgeNodeFirst.Clone();
                }

                var projectedPointsOnStiffener2 = new Location(RecognitionMethods.ProjectPointOnLine(edge.EndLocation.Xyz, commonEdgeNodeFirst.Xyz, commonEdgeNodeLast.Xyz));
                var l21 = Vector.Length(projectedPointsOnStiffener2.Xyz, commonEdgeNodeFirst.Xyz);
                var l22 = Vector.Length(projectedPointsOnStiffener2.Xyz, commonEdgeNodeLast.Xyz);
                if (l21 > widthProjectionStiffener && l22 < l21)
                {
                    projectedPointsOnStiffener2 = (Location)commonEdgeNodeLast.Clone();
                }
                else if (l22 > widthProjectionStiffener)
                {
                    projectedPointsOnStiffener2 = (Location)commonEdgeNodeFirst.Clone();
                }

                var projectedPointsOnStiffenerCenter = (projectedPointsOnStiffener1 + projectedPointsOnStiffener2) / 2;

                // The edge is reached by searching from the centre of the clamped projection,
                // perpendicular to the stiffener within the plate plane.
                var intersectionPoint = GetProjectedPointOnStiffenerAlongVector(projectedPointsOnStiffenerCenter.Xyz, edge.StartLocation.Xyz, edge.EndLocation.Xyz, commonEdgeNodeFirst.Xyz, commonEdgeNodeLast.Xyz);

                var wPipr = Vector.Length(projectedPointsOnStiffener1.Xyz, projectedPointsOnStiffener2.Xyz);
                var koef = wPipr / widthProjectionStiffener;
                if (koef.IsZero()) continue;

                var oldWidth = Vector.Length(projectedPointsOnStiffenerCenter.Xyz, intersectionPoint) * koef;
                if (oldWidth.IsZero()) continue;

                weightedWidthValues.Add(oldWidth);
            }

            // Contributions are summed, so partial edges add up; a zero sum yields the same
            // constant as the failure cases.
            var result = (float)weightedWidthValues.Sum();
            return result.IsZero() ? 1.2345678E7F : result;
        }

        public void GetPointsOfWeightedWidth(IModel model, int edgeNodeIdStart, int edgeNodeIdEnd,
            IEnumerable<int> edgeNodeIdsOrdered, List<ILocation> startPoints, List<double> dxyz, List<double> lengths)
        {
            // Same selection and projection as GetWidthFromEdgeWeighted, but instead of summing,
            // it appends per contributing edge the centre point, the unweighted distance to the
            // edge, and the direction as three values in dxyz. The output lists are appended to,
            // not cleared, and early exits leave them unchanged.
            var nodeIdsSet = new HashSet<int>(edgeNodeIdsOrdered);

            if (nodeIdsSet.Count == 0)
            {
                return;
            }

            if (Edges.Count == 0)
            {
                Edges = Edges = PanelFinderRecognitionMethods.GetAllEdges(model, new HashSet<int>(ElementsIds), 5);
            }

            if (Edges.Count == 0)
            {
                return;
            }

            var stiffenerEdgeSource = new PanelEdge(nodeIdsSet.ToList());
            stiffenerEdgeSource.CalculateParameters(model);
            var commonEdge = Edges.FirstOrDefault(edge => edge.NodesIds.All(nodeIdsSet.Contains));
            if (commonEdge == null)
            {
                commonEdge = Edges.FirstOrDefault(edge => edge.NodesIds.Intersect(nodeIdsSet).Count() == nodeIdsSet.Count);
            }

            if (commonEdge == null) return;

            var restEdgesFull = Edges.Where(edge => !edge.Equals(commonEdge) && !edge.Equals(stiffenerEdgeSource)).ToArray();
            var commonEdgeNodes = model.GetOrderedNodes(commonEdge.NodesIds.Where(nodeIdsSet.Contains), new HashSet<int>(ElementsIds));
            var commonEdgeNodeFirst = model.Nodes.GetById(commonEdgeNodes.FirstOrDefault()).Location;
            var commonEdgeNodeLast = model.Nodes.GetById(commonEdgeNodes.LastOrDefault()).Location;

            if (commonEdgeNodeFirst == null || commonEdgeNodeLast == null) return;

            var widthProjectionStiffener = Vector.Length(commonEdgeNodeFirst.Xyz, commonEdgeNodeLast.Xyz);
            if (widthProjectionStiffener.IsZero()) return;

            foreach (var edge in restEdgesFull)
            {
                var projectedPointsOnStiffener1 = new Location(RecognitionMethods.ProjectPointOnLine(edge.StartLocation.Xyz, commonEdgeNodeFirst.Xyz, commonEdgeNodeLast.Xyz));
                var l11 = Vector.Length(projectedPointsOnStiffener1.Xyz, commonEdgeNodeFirst.Xyz);
                var l12 = Vector.Length(projectedPointsOnStiffener1.Xyz, commonEdgeNodeLast.Xyz);
                if (l11 > widthProjectionStiffener && l12 < l11)
                {
                    projectedPointsOnStiffener1 = (Location)commonEdgeNodeLast.Clone();
                }
                else if (l12 > widthProjectionStiffener)
                {
                    projectedPointsOnStiffener1 = (Location)commonEdgeNodeFirst.Clone();
                }

                var projectedPointsOnStiffener2 = new Location(RecognitionMethods.ProjectPointOnLine(edge.EndLocation.Xyz, commonEdgeNodeFirst.Xyz, commonEdgeNodeLast.Xyz));
                var l21 = Vector.Length(projectedPointsOnStiffener2.Xyz, commonEdgeNodeFirst.Xyz);
                var l22 = Vector.Length(projectedPointsOnStiffener2.Xyz, commonEdgeNodeLast.Xyz);
                if (l21 > widthProjectionStiffener && l22 < l21)
                {
                    projectedPointsOnStiffener2 = (Location)commonEdgeNodeLast.Clone();
                }
                else if (l22 > widthProjectionStiffener)
                {
                    projectedPointsOnStiffener2 = (Location)commonEdgeNodeFirst.Clone();
                }

                var projectedPointsOnStiffenerCenter = (projectedPointsOnStiffener1 + projectedPointsOnStiffener2) / 2;

                var intersectionPoint = GetProjectedPointOnStiffenerAlongVector(projectedPointsOnStiffenerCenter.Xyz, edge.StartLocation.Xyz, edge.EndLocation.Xyz, commonEdgeNodeFirst.Xyz, commonEdgeNodeLast.Xyz);

                var wPipr = Vector.Length(projectedPointsOnStiffener1.Xyz, projectedPointsOnStiffener2.Xyz);
                var koef = wPipr / widthProjectionStiffener;
                if (koef.IsZero()) continue;

                var oldWidth = Vector.Length(projectedPointsOnStiffenerCenter.Xyz, intersectionPoint) * koef;
                if (oldWidth.IsZero()) continue;
                startPoints.Add(projectedPointsOnStiffenerCenter);
                // The vector from the centre to the intersection gives the length before it is
                // normalised, so lengths[i] pairs with the i-th point and the i-th triple in dxyz.
                var vec = new Vector((new Location(intersectionPoint) - projectedPointsOnStiffenerCenter).Xyz, false);
                lengths.Add(vec.LengthProp);
                vec.NormalizeVector();
                dxyz.AddRange(vec.Xyz);
            }
        }

        private double[] GetProjectedPointOnStiffenerAlongVector(double[] pointOnStiffener, double[] linePointStart, double[] linePointEnd, double[] stiffenerStart, double[] stiffenerEnd)
        {
            var ndStart = new Location(stiffenerStart);
            var ndEnd = new Location(stiffenerEnd);

            var vecStiffener = new Vector((ndStart - ndEnd).Xyz, false);
            vecStiffener.NormalizeVector();

            // The plate plane is taken through the stiffener ends and the edge's end point, or its
            // start point when that plane has no normal. An edge on the stiffener line gives no
            // plane, and the starting point is returned unchanged.
            var vecSurface1 = Vector.GetSurfaceNormal(stiffenerStart, stiffenerEnd, linePointEnd);
            if (Vector.Length(vecSurface1).IsZero())
            {
                vecSurface1 = Vector.GetSurfaceNormal(stiffenerStart, stiffenerEnd, linePointStart);
            }

            if (Vector.Length(vecSurface1).IsZero())
            {
                return pointOnStiffener;
            }

            var vecSurface = new Vector(vecSurface1, false);
            // Crossing the stiffener direction with the plane normal gives a direction in the
            // plane, perpendicular to the stiffener.
            var vecDir = new Vector(CFunctionsCurvesAndPoints.CrossProductVector3D(vecStiffener.Xyz, vecSurface.Xyz), false);

            // The search segment reaches twice LengthWithoutStiffeners on one side, then on the
            // other. For an edge beyond that reach the starting point is returned, and its
            // distance of 0 makes the caller skip the edge.
            var searchPointVec = new Vector(pointOnStiffener, false) + vecDir * (double)LengthWithoutStiffeners * 2;

            var intersectionPoint1 = RecognitionMethods.GetLineSegementsIntersection(new Location(linePointStart), new Location(linePointEnd), new Location(pointOnStiffener), new Location(searchPointVec.Xyz), true);
            if (intersectionPoint1 == null)
            {
                var searchPointVec2 = new Vector(pointOnStiffener, false) + vecDir * (double)(-LengthWithoutStiffeners) * 2;
                intersectionPoint1 = RecognitionMethods.GetLineSegementsIntersection(new Location(linePointStart), new Location(linePointEnd), new Location(pointOnStiffener), new Location(searchPointVec2.Xyz), true);
            }

            double[] result = intersectionPoint1?.Xyz;

            if (result == null)
            {
                result = pointOnStiffener;
            }

            return result;
        }

        public List<int> GetCommonElementsWithStiffener(IModel model, IPanelFinderStiffener stiffener)
        {
            // Takes the elements touching any corner node of the stiffener's elements, keeping
            // only those that belong to this plate.
            var nodesOfStiffener = model.GetCornerNodesByElements(stiffener.ElementsIds);
            var elementsOfStiffener = model.GetElementsByNodes(nodesOfStiffener);

            var myElements = new HashSet<int>(ElementsIds);
            return elementsOfStiffener.Where(myElements.Contains).ToList();
        }

        public double[] GetClosestElement(IModel model, double[] coord)
        {
            // Returns the centre of the element nearest to coord, the first one on ties; with no
            // elements the result is (0,0,0).
            var minDistance = double.MaxValue;
            var res = new double[3];
            foreach (var elementId in ElementsIds)
            {
                var element = model.Elements.GetById(elementId);
                var len = Vector.Length(element.Center.Xyz, coord);
                if (len < minDistance)
                {
                    minDistance = len;
                    res = element.Center.Xyz;
                }
            }

            return res;
        }

        public override int GetHashCode()
        {
            // The hash text joins section id, panel id, plate Id and the direction text on
            // separate lines. The direction is rounded to three decimals there, so smaller changes
            // leave the hash as it is.
            var sb = new StringBuilder();
            sb.AppendLine($"{OwnerSection?.Id}");
            sb.AppendLine($"{OwnerPanel?.Id}");
            sb.AppendLine($"{Id}");
            sb.AppendLine($"{DirectionDescription}");
            return sb.ToString().GetHashCode();
        }

        public Vector[] GetCoordinateSystemVectors(IModel model)
        {
            try
            {
                // X is the stored direction; a null direction throws, is logged and gives null.
                var vecX = new Vector(new double[] { Direction[0], Direction[1], Direction[2] }, false);
                var normals1 = RecognitionMethods.GetAverageNormal(model, ElementsIds);
                // When the components of the averaged element normal sum to zero, the normal is
                // taken from the first three corner nodes instead; fewer than three corners give
                // null.
                if (normals1.Sum().IsZero())
                {
                    var nodesPlate = model.Nodes.GetEntities(CornerNodes);
                    if (nodesPlate.Count < 3) return null;
                    normals1 = Vector.GetSurfaceNormal(nodesPlate[0].Xyz, nodesPlate[1].Xyz, nodesPlate[2].Xyz);
                }
                var vecZ = new Vector(normals1, false);
                // Y is X crossed with Z, so the three vectors form the plate's local axes, with Y
                // lying in the plate.
                var vecY = new Vector(CFunctionsCurvesAndPoints.CrossProductVector3D(vecX.Xyz, vecZ.Xyz), false);
                return new[] { vecX, vecY, vecZ };
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return null;
            }
        }

        public void SwapDirection(IModel model)
        {
            var vecArray = GetCoordinateSystemVectors(model);
            if (vecArray != null)
            {
                // Direction becomes the local Y axis, perpendicular to the old direction within
                // the plate, and the setter normalises it; when the axes cannot be built, the
                // direction stays.
                Direction = vecArray[1].Xyz.ConvertToFloat();
            }
        }

        public bool IsContentEqual(IPanelFinderPlate inputPlate)
        {
            // ReSharper disable PossibleNullReferenceException
            // ReSharper disable PossibleInvalidOperationException
            if (Id != inputPlate.Id) return false;
            // A null inputPlate throws at the first comparison. Cheap scalar and count checks come
            // first; floats use IsNotEqual, and Direction is compared only when this plate has
            // one.
            if (OwnerPanel?.Id != inputPlate.OwnerPanel?.Id) return false;
            if (OwnerSection?.Id != inputPlate.OwnerSection?.Id) return false;
            if (IsUserDefined != inputPlate.IsUserDefined) return false;
            if (ElementsIds.Count != inputPlate.ElementsIds.Count) return false;
            if (CornerNodes.Count != inputPlate.CornerNodes.Count) return false;
            if (CornerAngles.Count != inputPlate.CornerAngles.Count) return false;
            if (IsRectangular != inputPlate.IsRectangular) return false;
            if (IsUserDefinedThickness != inputPlate.IsUserDefinedThickness) return false;
            if (IsSameMaterial != inputPlate.IsSameMaterial) return false;
            if (IsSameProperty != inputPlate.IsSameProperty) return false;
            if (StiffenersAlongLength != inputPlate.StiffenersAlongLength) return false;
            if (StiffenersAlongWidth != inputPlate.StiffenersAlongWidth) return false;
            if (Edges.Count != inputPlate.Edges.Count) return false;
            if (LengthOriginal.IsNotEqual(inputPlate.LengthOriginal)) return false;
            if (WidthOriginal.IsNotEqual(inputPlate.WidthOriginal)) return false;
            if (LengthUser.IsNotEqual(inputPlate.LengthUser)) return false;
            if (WidthUser.IsNotEqual(inputPlate.WidthUser)) return false;
            if (OriginalThickness.IsNotEqual(inputPlate.OriginalThickness)) return false;
            if (UserDefinedThickness.IsNotEqual(inputPlate.UserDefinedThickness)) return false;
            if (Direction != null && !Direction.IsEqual(inputPlate.Direction)) return false;
            if (C1.IsNotEqual(inputPlate.C1)) return false;
            if (C2.IsNotEqual(inputPlate.C2)) return false;
            if (PsiX.IsNotEqual(inputPlate.PsiX)) return false;
            if (PsiY.IsNotEqual(inputPlate.PsiY)) return false;
            // With the counts already equal, these checks require the IntersectWith result to keep
            // every element id and corner id of this plate.
            if (ElementsIds.IntersectWith(inputPlate.ElementsIds).Count() != ElementsIds.Count) return false;
            if (CornerNodes.IntersectWith(inputPlate.CornerNodes).Count() != CornerNodes.Count) return false;

            // Angles are compared by position, so the same corners in another order count as
            // different; the counts were already checked equal.
            for (var i = 0; i < CornerAngles.Count; i++)
            {
                if (CornerAngles[i].IsNotEqual(inputPlate.CornerAngles[i]))
                {
                    return false;
                }
            }

            // Every edge here needs an Equals match in the input; with equal counts, this is the
            // last check.
            foreach (var panelEdge in Edges)
            {
                if (!inputPlate.Edges.Any(edge => edge.Equals(panelEdge))) return false;
            }

            return true;
            // ReSharper restore PossibleInvalidOperationException
            // ReSharper restore PossibleNullReferenceException
        }
    }
}
