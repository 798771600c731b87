using System;
using System.Collections.Generic;
using System.Linq;
using SharedResources;
using SharedResources.Properties;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Property;
using ModelInterface.Stiffened_Panel_Finder;
using DALTEDOR.Collections.Collections.Entity;

namespace DALTEDOR.Model.PanelFindersNew
{
    /// <summary>Нашивка подкрепления с определением параметров</summary>
    public class PanelFinderPlatesStiffener : EntityIdTitle, IPanelFinderStiffener
    {
        /// <summary>Идентификаторы элементов нашивки </summary>
        public List<int> ElementsIds { get; set; } = new List<int>();

        /// <summary>Пользовательское значение длины для всей нашивки</summary>
        public float? LengthUser
        {
            get;
            set;
        }

        /// <summary>Значение длины для всей нашивки, автоматически определяем</summary>
        public float LengthOriginal
        {
            get => _length;
            set => _length = value;
        }

        /// <summary>Длина всей нашивки</summary>
        public float Length => LengthUser ?? _length;

        /// <summary>Пользовательское значение ширины для всей нашивки</summary>
        public float? WidthUser
        {
            get;
            set;
        }

        /// <summary>Значение ширины для всей нашивки, автоматически определяем</summary>
        public float WidthOriginal
        {
            get => _width;
            set => _width = value;
        }

        /// <summary>Ширина нашивки</summary>
        public float Width => WidthUser ?? _width;

        /// <summary>Пользовательское значение длины свободного участка ребра</summary>
        public float? LgUser
        {
            get;
            set;
        }

        /// <summary>Значение длины свободного участка ребра, автоматически определяем</summary>
        public float LgOriginal
        {
            get => _lg;
            set => _lg = value;
        }

        /// <summary>Длина свободного участка ребра</summary>
        public float Lg => LgUser ?? _lg;

        /// <summary>Пользовательское значение текущей длины оболочки эквивалентной пластины по изгибу</summary>
        public float? LkUser
        {
            get;
            set;
        }

        /// <summary>Значение текущей длины оболочки эквивалентной пластины по изгибу, автоматически определяем</summary>
        public float LkOriginal
        {
            get => _lk;
            set => _lk = value;
        }

        /// <summary>Текущая длина оболочки эквивалентной пластины по изгибу</summary>
        public float Lk => LkUser ?? _lk;

        /// <summary>Пользовательское значение текущей длины оболочки эквивалентной пластины по деплантации</summary>
        public float? LtUser
        {
            get;
            set;
        }

        /// <summary>Значение текущей длины оболочки эквивалентной пластины по деплантации, автоматически определяем</summary>
        public float LtOriginal
        {
            get => _lt;
            set => _lt = value;
        }

        /// <summary>Текущая длина оболочки эквивалентной пластины по деплантации</summary>
        public float Lt => LtUser ?? _lt;

        /// <summary>Идентификатор начального узла нашивки</summary>
        public int StartNodeId { get; set; }

        /// <summary>Идентификатор конечного узла нашивки</summary>
        public int EndNodeId { get; set; }

        /// <summary>Начальная точка (расположение) нашивки/сварного шва</summary>
        public ILocation StartLocation { get; set; }

        /// <summary>Конечная точка (расположение) нашивки/сварного шва</summary>
        public ILocation EndLocation { get; set; }

        /// <summary>Родительская панель</summary>
        public IPanelFinderPanel OwnerPanel { get; set; }

        /// <summary>Владеющая связанная секция</summary>
        public IPanelFinderSection OwnerSection => OwnerPanel?.OwnerSection;

        /// <summary>
        /// Текст с описанием типа объекта (стрингер, балка набора)
        /// </summary>
        public override string EntityTypeDescription => (StiffenerOrGirderDummy == PanelFinderStiffenerOrGirder.Girder ? Resources.PF_Girder : Resources.PF_Stiffener);

        /// <summary>
        /// Получить идентификатор секции и панели, которым принадлежит нашивка
        /// </summary>
        /// <returns>Описание принадлежности к секции и панели</returns>
        public string GetOwnerShortDescription()
        {
            // Without an owning section the description is empty rather than partial.
            if (OwnerSection == null) return "";
            return $"{Resources.PF_Panel} {OwnerSection.Id}.{OwnerPanel.Id}";
        }

        /// <summary>
        /// Пользователь вручную создал данную нашивку или данные нашивки редактированы пользователем
        /// </summary>
        public bool IsUserDefined { get; set; }

        private string _userTitle = "";
        /// <summary>Пользовательское обозначение объекта </summary>
        public string UserTitle
        {
            get => _userTitle;
            set
            {
                // A value equal to the title currently shown is ignored, so confirming the
                // automatic title does not freeze it as a user title.
                if (string.Equals(value, Title)) return;
                _userTitle = value;
            }
        }

        /// <summary>Дополнительное описание обозначения </summary>
        public override string Title
        {
            // A non-empty user title always takes precedence over the stored title.
            get => string.IsNullOrEmpty(UserTitle) ? base.Title : UserTitle;
            set => base.Title = value;
        }

        /// <summary>
        /// Тип нашивки подкрепления
        /// </summary>
        public PanelFinderStiffenerType StiffenerType { get; set; }

        /// <summary>
        /// Подтип нашивки подкрепления
        /// </summary>
        public PanelFinderStiffenerSubType StiffenerSubType => StiffenerOrGirderRecognized == PanelFinderStiffenerOrGirder.Stiffener ? PanelFinderStiffenerSubType.PlateStiffener : PanelFinderStiffenerSubType.PlateGirder;

        /// <summary>
        /// Заглушка - всегда Стрингер
        /// </summary>
        public PanelFinderStiffenerOrGirder StiffenerOrGirderDummy => PanelFinderStiffenerOrGirder.Stiffener;

        /// <summary>
        /// Определенный алгоритмом, является ли объект стрингером или балкой набора
        /// </summary>
        public PanelFinderStiffenerOrGirder StiffenerOrGirderRecognized { get; set; }

        /// <summary>
        /// Все элементы принадлежат одному свойству
        /// </summary>
        public bool IsSingleProperty => Properties.Count == 1;

        /// <summary>
        /// Свойство первого элемента
        /// </summary>
        public IProperty GetFirstProperty => Properties.Count == 0 ? null : Properties[0];

        private readonly List<IProperty> _properties = new List<IProperty>();
        /// <summary>
        /// Свойства конечных элементов
        /// </summary>
        public List<IProperty> Properties => _properties;

        /// <summary>
        /// Получение описания свойств нашивки
        /// </summary>
        public string GetPropertiesDescription =>
            _properties == null || _properties.Count == 0 ? "" :
            _properties.Count == 1 ? _properties[0].IdTitle : $"{Resources.Report_Count}: {_properties.Count}";

        private List<IPanelFinderPlate> _relatedPlates = new List<IPanelFinderPlate>();
        /// <summary>
        /// Связанные пластины
        /// </summary>
        public List<IPanelFinderPlate> RelatedPlates
        {
            set => _relatedPlates = value;
            get => _relatedPlates;
        }

        private List<IPanelFinderStiffener> _relatedGirders = new List<IPanelFinderStiffener>();
        /// <summary>
        /// Связанные балки набора
        /// </summary>
        public List<IPanelFinderStiffener> RelatedGirders
        {
            set => _relatedGirders = value;
            get => _relatedGirders;
        }

        /// <summary>
        /// Ориентация совпадает с ориентацией панели вдоль общей оси else перпендикулярно
        /// </summary>
        public bool IsOrientationTheSame { get; private set; } = true;

        #region Private
        private float _lg;
        private float _lk;
        private float _lt;
        private float _length;
        private float _width;
        private bool? _isCurvedUser;
        private bool _isCurved;

        #endregion

        #region Конструктор
        /// <summary> Конструктор класса - позволяет создать нашивку - из ранее созданных параметров</summary>
        /// <param name="id">Id - нашивки подкрепления</param>
        /// <param name="title">Name  - нашивки подкрепления</param>
        /// <param name="elements">Конечные элементы нашивки подкрепления</param>
        /// <param name="length">Длина нашивки </param>
        /// <param name="properties">Свойства конечных элементов </param>
        /// <param name="ownerPanel">Родительская панель</param>
        public PanelFinderPlatesStiffener(int id, string title, IReadOnlyList<int> elements, float length, List<IProperty> properties, IPanelFinderPanel ownerPanel) : base(id, title)
        {
            foreach (int element in elements)
            {
                ElementsIds.Add(element);
            }

            // Lk and Lt start equal to the given length. Lg and width stay 0 until they are
            // calculated or copied.
            LengthOriginal = length;
            LkOriginal = length;
            LtOriginal = length;
            OwnerPanel = ownerPanel;
            Properties.AddRange(properties);
        }
        #endregion

        #region Public

        #region Методы

        /// <summary>
        /// Рассчитать свойства для стрингера
        /// </summary>
        /// <param name="model"> Интерфейс модели</param>
        public void CalculateFirstLastNodeId(IModel model)
        {
            HashSet<int> localElements = new HashSet<int>(ElementsIds);
            List<PanelEdge> edges = PanelFinderRecognitionMethods.GetAllEdges(model, localElements, 3);
            HashSet<int> panelNodesLocal = new HashSet<int>(model.GetCornerNodesByElements(OwnerPanel.ElementsIds));

            // Keep only the edges whose every node is a corner node of the owner panel's elements.
            // That is, keep the edges this strip shares with its panel.
            List<PanelEdge> sectionEdges = edges.Where(edge => edge.NodesIds.All(id => panelNodesLocal.Contains(id))).ToList();

            // When the strip shares no edge with the panel, the end nodes, locations and curve
            // flag keep their previous values.
            if (sectionEdges.Count == 0) return;

            float localEdgeMaxLength = sectionEdges.Max(edge => edge.Length);

            // The longest shared edge defines the strip's ends. Lengths are compared with a
            // tolerance, so among near-equal edges the first in list order wins.
            PanelEdge localEdge = sectionEdges.FirstOrDefault(edge => edge.Length.IsEqual(localEdgeMaxLength));
            if (localEdge == null) return;
            StartNodeId = localEdge.StartNodeId;
            EndNodeId = localEdge.EndNodeId;
            // Locations are cloned so that later changes to the edge do not move this strip's
            // ends.
            StartLocation = localEdge.StartLocation.Clone();
            EndLocation = localEdge.EndLocation.Clone();

            List<int> localEdgeNodes = localEdge.NodesIds;

            // An edge with only its two end nodes cannot bend, so it is straight.
            if (localEdgeNodes.Count <= 2) return;

            // Walk the interior nodes of the edge and stop at the first bend found; the end nodes
            // have no neighbour on one side.
            for (int i = 1; i < localEdgeNodes.Count - 1; i++)
            {
                INode prevNode = model.Nodes.GetById(localEdgeNodes[i - 1]);
                INode localNode = model.Nodes.GetById(localEdgeNodes[i]);
                INode nextNode = model.Nodes.GetById(localEdgeNodes[i + 1]);


                double[] vector0 = new[] { localNode.X - prevNode.X, localNode.Y - prevNode.Y, localNode.Z - prevNode.Z };
                double[] vector1 = new[] { localNode.X - nextNode.X, localNode.Y - nextNode.Y, localNode.Z - nextNode.Z };

                double angleBetweenVectors = Common.Vector.AngleBetweenVectorsInDegrees(vector0, vector1);

                // Both vectors point into the middle node, so three collinear nodes give 180
                // degrees and a backtrack gives 0. Only a bend of at least 3 degrees either way
                // counts as a curve. For example, a 10-degree kink gives an angle of 170, which is
                // curved.
                if (angleBetweenVectors >= 3 && angleBetweenVectors <= 177)
                {
                    // This method only ever sets the flag to true. A straight result never clears
                    // a curve that was found earlier.
                    _isCurved = true;
                    break;
                }
            }
        }

        /// <summary> Получить массив центральных координат конечных элементов нашивки подкрепления</summary>
        /// <param name="model"> Интерфейс модели</param>
        /// <returns> Массив центральных координат</returns>
        public double[] GetCenterCoord(IModel model)
        {
            return model.GetNodesAverageCoordinate(model.GetCornerNodesByElements(ElementsIds));
        }
        /// <summary>
        /// Получиеть описание средних координат
        /// </summary>
        /// <param name="model">Модель</param>
        public string GetCenterCoordindateDescription(IModel model)
        {
            double[] c = GetCenterCoord(model);
            if (c?.Length == 3)
            {
                return $"[{c[0].Round()}; {c[1].Round()}; {c[2].Round()}]";
            }
            return "";
        }

        /// <summary>
        /// Получить все узлы в последовательности
        /// </summary>
        /// <param name="model">Модель</param>
        /// <returns>Перечисления идентификаторов узлов</returns>
        public IEnumerable<int> GetNodeIdsOrdered(IModel model)
        {
            HashSet<int> panelElements = new HashSet<int>(ElementsIds);
            return model.GetOrderedNodes(model.GetCornerNodesByElements(ElementsIds), panelElements);
        }

        /// <summary>
        /// Расчитать все начальные параметры нашивки
        /// </summary>
        /// <param name="model"> Модель</param>
        /// <param name="isFromLoading">Для загруженных данных - не перерасчитываем - пользователь волен при загрузке жестко установить маркировку</param>
        /// <param name="maximumStiffenerStraightnessAngle">Максимально возможный отклонение угла нормали с осью Z - определяет права ли ориентация у нашивки</param>
        public void CalculateStiffenerParameters(IModel model, bool isFromLoading, double maximumStiffenerStraightnessAngle)
        {
            // Loaded data keeps its stored ends and width, including any marking the user fixed.
            // Only a fresh recognition clears the user-defined flag and recalculates them.
            if (!isFromLoading)
            {
                IsUserDefined = false;
                CalculateFirstLastNodeId(model);
                // Width is calculated after the end nodes because this object, with its new ends,
                // is passed in.
                _width = PanelFinderRecognitionMethods.CalculateStiffenerWidth(model, this);
            }
        }

        /// <summary>
        /// Попытка пользователя определить является ли объект изогнутым
        /// </summary>
        public bool? IsCurvedUser
        {
            get => _isCurvedUser;
            set
            {
                _isCurvedUser = value;
                // A user override that matches the computed value is dropped back to null. An
                // override therefore only exists while it disagrees with the computed value, and
                // it must be assigned after the computed value is set.
                if (_isCurvedUser == _isCurved)
                {
                    _isCurvedUser = null;
                }
            }
        }
        /// <summary>
        /// Является ли объект изогнутым
        /// </summary>
        public bool IsCurved => _isCurvedUser ?? _isCurved;


        #region Методы из IEntityIdTitle
        /// <summary> Переопределение метода Edit - Прежде всего Edit - полностью перезаписывает все исходные поля</summary>
        /// <param name="sourceEntity"> Сущность long данных, с которого копируются поля</param>
        public override void Edit(IEntityId sourceEntity)
        {
            // The source must be a PanelFinderPlatesStiffener. Another type makes the cast throw,
            // and a null source throws on first use below.
            base.Edit(sourceEntity);
            // ReSharper disable once PossibleNullReferenceException
            PanelFinderPlatesStiffener stiffener = (PanelFinderPlatesStiffener)sourceEntity;
            SetElements(stiffener.ElementsIds);
            StartNodeId = stiffener.StartNodeId;
            EndNodeId = stiffener.EndNodeId;
            // A missing source location becomes a new Location here. CopyDimensionsFrom instead
            // leaves it null.
            StartLocation = stiffener.StartLocation?.Clone() ?? new Location();
            EndLocation = stiffener.EndLocation?.Clone() ?? new Location();
            _lg = stiffener._lg;
            _lk = stiffener._lk;
            _lt = stiffener._lt;
            _width = stiffener._width;
            _length = stiffener._length;
            LgUser = stiffener.LgUser;
            LkUser = stiffener.LkUser;
            LtUser = stiffener.LtUser;
            WidthUser = stiffener.WidthUser;
            LengthUser = stiffener.LengthUser;
            _userTitle = stiffener.UserTitle;
            IsUserDefined = stiffener.IsUserDefined;
            IsOrientationTheSame = stiffener.IsOrientationTheSame;
            // The computed flag must be copied before the override below. The override setter
            // compares against it and clears an override that matches.
            _isCurved = stiffener._isCurved;
            IsCurvedUser = stiffener.IsCurvedUser;

            OwnerPanel = stiffener.OwnerPanel;

            StiffenerType = stiffener.StiffenerType;
            StiffenerOrGirderRecognized = stiffener.StiffenerOrGirderRecognized;

            // Related plates and girders, like the properties below, are cleared first and then
            // replaced.
            _relatedPlates.Clear();
            foreach (IPanelFinderPlate plate in stiffener.RelatedPlates)
            {
                _relatedPlates.Add(plate);
            }

            _relatedGirders.Clear();
            foreach (IPanelFinderStiffener girder in stiffener.RelatedGirders)
            {
                _relatedGirders.Add(girder);
            }

            _properties.Clear();
            foreach (IProperty property in stiffener.Properties)
            {
                _properties.Add(property);
            }
        }

        /// <summary>
        /// Установить идентификаторы элементов
        /// </summary>
        /// <param name="elementIds">Идентификаторы элементов</param>
        public void SetElements(IEnumerable<int> elementIds)
        {
            ElementsIds.Clear();
            ElementsIds.AddRange(elementIds);
        }

        /// <summary> Склонировать </summary>
        /// <returns> IEntityId - базовый интерфейс</returns>
        public override IEntityId Clone()
        {
            // The constructor only gives a valid starting object. Edit then overwrites every field
            // from this instance, so the raw length and not the user length ends up in
            // LengthOriginal.
            PanelFinderPlatesStiffener cloned = new PanelFinderPlatesStiffener(Id, Title, ElementsIds, Length, Properties, OwnerPanel);
            cloned.Edit(this);
            return cloned;
        }

        public void CopyDimensionsFrom(IPanelFinderStiffener sourceStiffener)
        {
            // Only this concrete type can supply the raw values. Any other implementation throws
            // instead of being copied partially.
            PanelFinderPlatesStiffener stiffener = sourceStiffener as PanelFinderPlatesStiffener;
            if (stiffener == null)
            {
                throw new Exception("Unable to copy dimensions. Failed to cast source IPanelFinderStiffener to PanelFinderPlatesStiffener");
            }

            _lg = stiffener._lg;
            _lk = stiffener._lk;
            _lt = stiffener._lt;
            _width = stiffener._width;
            _length = stiffener._length;
            LgUser = sourceStiffener.LgUser;
            LkUser = sourceStiffener.LkUser;
            LtUser = sourceStiffener.LtUser;
            WidthUser = sourceStiffener.WidthUser;
            LengthUser = sourceStiffener.LengthUser;
            // The computed curve flag is not copied here. The source's override is therefore kept
            // or dropped by comparing it with this strip's own computed value.
            IsCurvedUser = sourceStiffener.IsCurvedUser;

            StiffenerOrGirderRecognized = sourceStiffener.StiffenerOrGirderRecognized;
            StiffenerType = sourceStiffener.StiffenerType;

            OwnerPanel = sourceStiffener.OwnerPanel;

            StartNodeId = sourceStiffener.StartNodeId;
            EndNodeId = sourceStiffener.EndNodeId;

            StartLocation = sourceStiffener.StartLocation?.Clone();
            EndLocation = sourceStiffener.EndLocation?.Clone();

            IsUserDefined = sourceStiffener.IsUserDefined;
        }
        #endregion
        #region IPanelFinderStiffener

        /// <summary>
        /// Получить напрвление нормали
        /// </summary>
        /// <param name="model">Модель</param>
        /// <returns>Нормаль</returns>
        public double[] GetDirection(IModel model)
        {
            return new double[3];
        }

        /// <summary>
        /// Получить все объекты, разделяющие панели
        /// </summary>
        /// <param name="model">Модель</param>
        /// <param name="elementId">Элемент из центрального окна</param>
        public Dictionary<IPanelFinderPlate, int> GetRelatedPlateElements(IModel model, int elementId)
        {
            return new Dictionary<IPanelFinderPlate, int>();
        }

        /// <summary>
        /// Получить все объекты, разделяющие панели
        /// </summary>
        /// <param name="model">Модель</param>
        public Dictionary<IPanelFinderPlate, int[]> GetAllRelatedPlateElements(IModel model)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Получить все связанные плнаки
        /// </summary>
        /// <param name="model">Модель</param>
        /// <param name="plate">Пластина</param>
        public List<int> GetAllRelatedPlateElements(IModel model, IPanelFinderPlate plate)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Является ли ось перпендикулярной к панели
        /// </summary>
        /// <param name="model">Модель</param>
        public bool IsYAxisPerpendicularToPlate(IModel model)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Является ли ось перпендикулярной к панели
        /// </summary>
        /// <param name="model">Модель</param>
        public bool IsZAxisPerpendicularToPlate(IModel model)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Обновить идентификаторы элементов
        /// </summary>
        /// <param name="model">Модель</param>
        /// <param name="isChanged">Изменились элементы, нашивки подкрепления</param>
        /// <param name="settings">Настройки</param>
        public void UpdateElements(IModel model, ref bool isChanged, IPanelFinderSettings settings)
        {
            // Keep only the ids the model still resolves. A shorter list than before means
            // elements were removed.
            List<int> localElements = model.Elements.GetEntities(ElementsIds).Select(elem => elem.Id).ToList();
            INode startNode = model.Nodes.GetById(StartNodeId);
            INode endNode = model.Nodes.GetById(EndNodeId);
            // isChanged is only ever raised here, never cleared, so one flag can be accumulated
            // across many strips.
            if (!isChanged)
            {
                isChanged = startNode == null || endNode == null || localElements.Count != ElementsIds.Count;
            }
            ElementsIds = localElements;
            // The ends are re-derived only when a stored end node no longer exists in the model.
            if (startNode == null || endNode == null)
            {
                CalculateFirstLastNodeId(model);
            }
        }

        /// <summary>
        /// Обновить обозначение
        /// </summary>
        /// <param name="model">Модель</param>
        /// <param name="includeCenterCoordinate">Включать ли координат средней точки в название</param>
        public void CorrectTitle(IModel model, bool includeCenterCoordinate)
        {
            // A user-set title is never replaced by the generated one.
            if (!string.IsNullOrEmpty(_userTitle))
                return;
            string type = StiffenerOrGirderDummy == PanelFinderStiffenerOrGirder.Stiffener ? "Stiffener" : "Girder";
            // This needs both an owner panel and its section; with no section, OwnerSection is
            // null and this line throws.
            Title = $"{type} {OwnerSection.Id}.{OwnerPanel.Id}.{Id}";
            if (includeCenterCoordinate)
            {
                Title += $" {GetCenterCoordindateDescription(model)}";
            }
        }

        /// <summary>
        /// Обновить ссылки связанных объектов
        /// </summary>
        public void UpdateReferences()
        {
            // Related objects are looked up again by Id in the owner panel, so the lists point to
            // the panel's current instances after a reload or copy.
            RelatedPlates = OwnerPanel.Plates.GetEntities(RelatedPlates.Select(plate => plate.Id));
            RelatedGirders = OwnerPanel.Stiffeners.GetEntities(RelatedGirders.Select(girder => girder.Id));
        }

        /// <summary>
        /// Проверить, являются ли заданные нашивки эквивалентными друг другу
        /// </summary>
        /// <param name="inputStiffener">Нашивка сравнения</param>
        /// <returns>Признак, являются ли 2 нашивки эквивалентными </returns>
        public bool IsContentEqual(IPanelFinderStiffener inputStiffener)
        {
            // The argument must not be null. The checks run from cheap scalar comparisons to
            // per-item loops, and the first difference returns false.
            if (Id != inputStiffener.Id) return false;
            if (ElementsIds.Count != inputStiffener.ElementsIds.Count) return false;
            if (OwnerPanel?.Id != inputStiffener.OwnerPanel?.Id) return false;
            if (OwnerSection?.Id != inputStiffener.OwnerSection?.Id) return false;
            if (RelatedPlates.Count != inputStiffener.RelatedPlates.Count) return false;
            if (RelatedGirders.Count != inputStiffener.RelatedGirders.Count) return false;
            if (Properties.Count != inputStiffener.Properties.Count) return false;
            if (StiffenerOrGirderRecognized != inputStiffener.StiffenerOrGirderRecognized) return false;
            if (StiffenerSubType != inputStiffener.StiffenerSubType) return false;
            if (IsUserDefined != inputStiffener.IsUserDefined) return false;
            if (IsOrientationTheSame != inputStiffener.IsOrientationTheSame) return false;
            if (IsCurved != inputStiffener.IsCurved) return false;
            if (StiffenerType != inputStiffener.StiffenerType) return false;
            if (StartNodeId != inputStiffener.StartNodeId) return false;
            if (EndNodeId != inputStiffener.EndNodeId) return false;
            // Computed and user values are compared separately. Two strips with the same effective
            // length but different sources are not equal.
            if (LgOriginal.IsNotEqual(inputStiffener.LgOriginal)) return false;
            if (LkOriginal.IsNotEqual(inputStiffener.LkOriginal)) return false;
            if (LtOriginal.IsNotEqual(inputStiffener.LtOriginal)) return false;
            if (WidthOriginal.IsNotEqual(inputStiffener.WidthOriginal)) return false;
            if (LengthOriginal.IsNotEqual(inputStiffener.LengthOriginal)) return false;
            if (LgUser.IsNotEqual(inputStiffener.LgUser)) return false;
            if (LkUser.IsNotEqual(inputStiffener.LkUser)) return false;
            if (LtUser.IsNotEqual(inputStiffener.LtUser)) return false;
            if (WidthUser.IsNotEqual(inputStiffener.WidthUser)) return false;
            if (LengthUser.IsNotEqual(inputStiffener.LengthUser)) return false;
            // A missing location equals only a missing location.
            if (!Equals(StartLocation, inputStiffener.StartLocation)) return false;
            if (!Equals(EndLocation, inputStiffener.EndLocation)) return false;
            // The element counts are already equal, so if every own id is found in the other list,
            // the two sets match regardless of order.
            if (ElementsIds.IntersectWith(inputStiffener.ElementsIds).Count() != ElementsIds.Count) return false;
            // Related plates, girders and properties are compared by position, so the same items
            // in another order count as different.
            for (int i = 0; i < RelatedPlates.Count; i++)
            {
                IPanelFinderPlate obj0 = RelatedPlates[i];
                IPanelFinderPlate obj1 = inputStiffener.RelatedPlates[i];
                // Each related plate needs an owner panel and a section, or this comparison
                // throws.
                if (obj0.Id != obj1.Id || obj0.OwnerPanel.Id != obj1.OwnerPanel.Id || obj0.OwnerSection.Id != obj1.OwnerSection.Id)
                    return false;
            }

            for (int i = 0; i < RelatedGirders.Count; i++)
            {
                IPanelFinderStiffener obj0 = RelatedGirders[i];
                IPanelFinderStiffener obj1 = inputStiffener.RelatedGirders[i];
                if (obj0.Id != obj1.Id || obj0.OwnerPanel.Id != obj1.OwnerPanel.Id || obj0.OwnerSection.Id != obj1.OwnerSection.Id)
                    return false;
            }

            for (int i = 0; i < Properties.Count; i++)
            {
                IProperty obj0 = Properties[i];
                IProperty obj1 = inputStiffener.Properties[i];
                if (obj0.Id != obj1.Id)
                    return false;
            }
            return true;
        }

        public float GetH(IModel model, int elementId)
        {
            return 0;
        }

        public float GetHw(IModel model, int elementId)
        {
            return 0;
        }

        public float GetB(IModel model, int elementId)
        {
            return 0;
        }

        public float GetTf(IModel model, int elementId)
        {
            return 0;
        }

        public float GetTw(IModel model, int elementId)
        {
            return 0;
        }

        public float GetPlateMinYield()
        {
            throw new NotSupportedException();
        }

        public float GetPlateMaxYield()
        {
            throw new NotSupportedException();
        }

        public float GetPlateAverageYield()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The links to the element ids, properties, related plates and owner panel are released
        /// here; related girders are left as they are.
        /// </summary>
        public override void Dispose()
        {
            ElementsIds.Clear();
            _properties.Clear();
            RelatedPlates.Clear();
            OwnerPanel = null;
        }
        #endregion
        #endregion
        #endregion

    }
}
