/*
 * Models a stiffener or girder built from beam elements inside a panel. It holds the beam
 * elements' ids, their properties, the related plates and girders, and the member's dimensions.
 * Each dimension (length, width, Lg, Lk, Lt) and the curved flag is kept as a computed original
 * plus an optional user override; the override clears itself when set equal to the original, and
 * the public value reads the override first. After construction, CalculateStiffenerParameters, or
 * UpdateElements after the model changes, derives the end nodes, width, curvature and orientation
 * from the model's shape elements. Edit copies another instance's state and then re-resolves plate
 * and girder references through the owner panel, while the GetH/GetB/GetHw/GetTw/GetTf helpers
 * read section sizes from an element's beam shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Exceptions;
using Entity.Props;
using Entity.Shapes;
using ModelInterface;
using ModelInterface.Node;
using ModelInterface.Property;
using ModelInterface.Stiffened_Panel_Finder;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Recognition;
using SharedResources;
using SharedResources.Properties;

namespace DALTEDOR.Model.PanelFindersNew
{
  public class PanelFinderBeamStiffener : EntityIdTitle, IPanelFinderStiffener
  {
    #region Fields

    /// <summary>
    /// Result of CalculateOrientationTheSame; true also when there are fewer than two elements to
    /// compare.
    /// </summary>
    bool _isOrientationTheSame;
    /// <summary>
    /// Computed curvature flag; CalculateIsCurved resets and recomputes it, and
    /// CalculateOrientationTheSame can also raise it to true.
    /// </summary>
    private bool _isCurved;
    /// <summary>
    /// Computed originals; the constructor seeds Lk, Lt and length with the given length, while Lg
    /// and width stay 0 until calculated or copied by Edit or CopyDimensionsFrom.
    /// </summary>
    private float _lg;
    private float _lk;
    private float _lt;
    private float _width;
    private float _length;
    /// <summary>
    /// User overrides; null means no override, so the matching public property falls back to the
    /// original.
    /// </summary>
    private float? _lengthUser;
    private float? _widthUser;
    private float? _lgUser;
    private float? _lkUser;
    private float? _ltUser;
    private bool? _isCurvedUser;

    #endregion to be updated in Update function

    /// <summary>
    /// StiffenerOrGirderDummy is the constant Stiffener, so this returns the stiffener text
    /// whatever StiffenerOrGirderRecognized says.
    /// </summary>
    public override string EntityTypeDescription => (StiffenerOrGirderDummy == PanelFinderStiffenerOrGirder.Girder) ? Resources.PF_Girder : Resources.PF_Stiffener;

    public float? LengthUser
    {
      get => _lengthUser;
      // An override equal to the current original is dropped. With _length 5000, setting 5000
      // leaves null and Length reads 5000; setting 4800 keeps it and Length reads 4800.
      set
      {
        _lengthUser = value;
        if (_lengthUser?.IsEqual(_length) == true) _lengthUser = null;
      }
    }

    /// <summary>
    /// Assigning a new original does not re-check an existing override, so an override that now
    /// matches it stays set.
    /// </summary>
    public float LengthOriginal
    {
      get => _length;
      set => _length = value;
    }

    public float Length => LengthUser ?? _length;

    public float? WidthUser
    {
      get => _widthUser;
      set
      {
        _widthUser = value;
        if (_widthUser?.IsEqual(_width) == true) _widthUser = null;
      }
    }

    public float WidthOriginal
    {
      get => _width;
      set => _width = value;
    }

    public float Width => WidthUser ?? _width;


    public float? LgUser
    {
      get => _lgUser;
      set
      {
        _lgUser = value;
        if (_lgUser?.IsEqual(_lg) == true) _lgUser = null;
      }
    }

    public float LgOriginal
    {
      get => _lg;
      set => _lg = value;
    }

    public float Lg => LgUser ?? _lg;

    public float? LkUser
    {
      get => _lkUser;
      set
      {
        _lkUser = value;
        if (_lkUser?.IsEqual(_lk) == true) _lkUser = null;
      }
    }

    public float LkOriginal
    {
      get => _lk;
      set => _lk = value;
    }

    public float Lk => LkUser ?? _lk;

    public float LtOriginal
    {
      get => _lt;
      set => _lt = value;
    }

    public float? LtUser
    {
      get => _ltUser;
      set
      {
        _ltUser = value;
        if (_ltUser?.IsEqual(_lt) == true) _ltUser = null;
      }
    }

    public float Lt => LtUser ?? _lt;

    public int StartNodeId { get; set; }
    public int EndNodeId { get; set; }
    public ILocation StartLocation { get; set; }
    public ILocation EndLocation { get; set; }
    public IPanelFinderPanel OwnerPanel { get; set; }
    public IPanelFinderSection OwnerSection => OwnerPanel?.OwnerSection;

    private string _userTitle = "";

    /// <summary>
    /// Title returns UserTitle when that is non-empty, else the base title, so assigning the
    /// displayed auto title is ignored and does not freeze it as a user title; assigning an empty
    /// string clears the user title unless the displayed title is also empty.
    /// </summary>
    public string UserTitle
    {
      get => _userTitle;
      set
      {
        if (string.Equals(value, Title)) return;
        _userTitle = value;
      }
    }

    public override string Title
    {
      get { return string.IsNullOrEmpty(UserTitle) ? base.Title : UserTitle; }
      set
      {
        base.Title = value;
      }
    }

    /// <summary>
    /// OwnerSection is reached through OwnerPanel?., so a missing panel also yields an empty
    /// string; otherwise the text is the panel label, then section id and panel id joined by a dot.
    /// </summary>
    public string GetOwnerShortDescription()
    {
      if (OwnerSection == null)
        return "";

      return $"{Resources.PF_Panel} {OwnerSection.Id}.{OwnerPanel.Id}";
    }

    public bool IsUserDefined { get; set; }

    public PanelFinderStiffenerType StiffenerType { get; set; }

    /// <summary>
    /// The subtype follows the recognized kind, unlike the dummy used for titles and descriptions.
    /// </summary>
    public PanelFinderStiffenerSubType StiffenerSubType => StiffenerOrGirderRecognized == PanelFinderStiffenerOrGirder.Girder ? PanelFinderStiffenerSubType.BeamGirder : PanelFinderStiffenerSubType.BeamStiffener;

    public PanelFinderStiffenerOrGirder StiffenerOrGirderDummy => PanelFinderStiffenerOrGirder.Stiffener;

    public PanelFinderStiffenerOrGirder StiffenerOrGirderRecognized { get; set; }

    public bool IsOrientationTheSame => _isOrientationTheSame;
    public bool? IsCurvedUser
    {
      get => _isCurvedUser;
      set
      {
        _isCurvedUser = value;
        // A bool? compared with a bool is false when null, so clearing with null stays null; a
        // value equal to the computed flag is dropped, as for the dimension overrides.
        if (_isCurvedUser == _isCurved)
        {
          _isCurvedUser = null;
        }
      }
    }
    public bool IsCurved
    {
      get => _isCurvedUser != null ? (bool)_isCurvedUser : _isCurved;
    }

    /// <summary>
    /// Checks each element's Y axis against the normal of the first plate element that shares both
    /// of its nodes; an angle strictly between 89 and 91 degrees counts as perpendicular. The first
    /// element with no related plate ends the check with true, an empty Elements list gives true,
    /// and a non-shape element throws.
    /// </summary>
    public bool IsYAxisPerpendicularToPlate(IModel model)
    {
      foreach (int elementId in Elements)
      {
        Dictionary<ModelInterface.IPanelFinderPlate, int> platesIds = GetRelatedPlateElements(model, elementId);
        if (platesIds.ToList().Count == 0)
        {
          return true;
        }

        ModelInterface.Elements.IShapeElement curElement = model.Elements.GetById(elementId) as ModelInterface.Elements.IShapeElement;
        // Only the first value of the dictionary is used, so with several related plates the plate
        // picked depends on the dictionary's enumeration order.
        ModelInterface.Elements.IFaceElement refPlateFace = model.Elements.GetById(platesIds.Values.ToList()[0]) as ModelInterface.Elements.IFaceElement;

        if (curElement == null)
        {
          throw new Exception("Stiffener.IsYAxisPerpendicularToPlate. Beam element expected");
        }

        if (refPlateFace == null)
        {
          continue;
        }

        double angle = Vector.AngleBetweenVectorsInDegrees(curElement.YAxis, refPlateFace.GetNormal());
        if (angle > 89 && angle < 91)
          continue;
        return false;
      }
      return true;
    }

    /// <summary>
    /// Same test as IsYAxisPerpendicularToPlate, applied to each element's Z axis.
    /// </summary>
    public bool IsZAxisPerpendicularToPlate(IModel model)
    {
      foreach (int elementId in Elements)
      {
        Dictionary<ModelInterface.IPanelFinderPlate, int> platesIds = GetRelatedPlateElements(model, elementId);
        if (platesIds.ToList().Count == 0)
        {
          return true;
        }

        ModelInterface.Elements.IShapeElement curElement = model.Elements.GetById(elementId) as ModelInterface.Elements.IShapeElement;
        ModelInterface.Elements.IFaceElement refPlateFace = model.Elements.GetById(platesIds.Values.ToList()[0]) as ModelInterface.Elements.IFaceElement;

        if (curElement == null)
        {
          throw new Exception("Stiffener.IsYAxisPerpendicularToPlate. Beam element expected");
        }

        if (refPlateFace == null)
        {
          continue;
        }

        double angle = Vector.AngleBetweenVectorsInDegrees(curElement.ZAxis, refPlateFace.GetNormal());
        if (angle > 89 && angle < 91)
          continue;
        return false;
      }
      return true;
    }

    /// <summary>
    /// These lists hold panel objects; UpdateReferences replaces them with the owner panel's
    /// current instances of the same ids.
    /// </summary>
    private List<IPanelFinderPlate> _relatedPlates = new List<IPanelFinderPlate>();
    private List<ModelInterface.IPanelFinderStiffener> _relatedGirders = new List<ModelInterface.IPanelFinderStiffener>();
    public List<IPanelFinderPlate> RelatedPlates
    {
      get => _relatedPlates;
      set => _relatedPlates = value;
    }
    public List<IPanelFinderStiffener> RelatedGirders
    {
      get => _relatedGirders;
      set => _relatedGirders = value;
    }

    public bool IsSingleProperty => Properties.Count == 1;

    private readonly List<IProperty> _properties = new List<IProperty>();

    /// <summary>
    /// Returns null rather than throwing when there are no properties.
    /// </summary>
    public IProperty GetFirstProperty => Properties.Count == 0 ? null : Properties[0];
    public List<IProperty> Properties => _properties;
    public string GetPropertiesDescription
    {
      get
      {
        // Gives an empty string for no properties, the property's IdTitle for one, and for three
        // properties the count label followed by 3.
        if (_properties == null || _properties.Count == 0)
          return "";

        if (_properties.Count == 1)
          return _properties[0].IdTitle;

        return $"{Resources.Report_Count}: {_properties.Count}";
      }
    }

    public List<int> ElementsIds { get; set; } = new List<int>();

    /// <summary>
    /// Same list instance as ElementsIds, not a copy.
    /// </summary>
    public List<int> Elements => ElementsIds;

    #region Constructors

    /// <summary>
    /// Elements and properties are copied into this instance's own lists, so later changes to the
    /// caller's lists do not affect it.
    /// </summary>
    public PanelFinderBeamStiffener(int id, string title, List<int> elements, float length, List<IProperty> properties, PanelFinderStiffenerOrGirder stiffenerOrGirder, IPanelFinderPanel ownerPanel) : base(id, title, "")
    {
      ElementsIds.Clear();
      ElementsIds.AddRange(elements);

      LengthOriginal = length;
      LkOriginal = length;
      LtOriginal = length;
      StiffenerOrGirderRecognized = stiffenerOrGirder;
      OwnerPanel = ownerPanel;

      Properties.AddRange(properties);
    }

    #endregion Constructors
    #region Methods

    /// <summary>
    /// Orders the corner nodes along the elements and takes the first and last as the ends; with no
    /// elements or fewer than two ordered nodes, the previous end ids and locations are kept.
    /// </summary>
    public void CalculateFirstLastNodeId(IModel model)
    {
      if (Elements.Count == 0)
        return;

      List<int> orderNodes = model.GetOrderedNodes(model.GetCornerNodesByElements(Elements), new HashSet<int>(Elements));
      if (orderNodes.Count < 2)
        return;

      StartNodeId = orderNodes[0];
      EndNodeId = orderNodes[orderNodes.Count - 1];
      UpdateLocations(model);
    }

    /// <summary>
    /// A node id missing from the model gives a default Location instead of null, so later code
    /// reading coordinates does not see null here.
    /// </summary>
    private void UpdateLocations(IModel model)
    {
      var startNode = model.Nodes.GetById(StartNodeId);
      StartLocation = (startNode != null) ? new Location(startNode.Xyz) : new Location();
      var endNode = model.Nodes.GetById(EndNodeId);
      EndLocation = (endNode != null) ? new Location(endNode.Xyz) : new Location();
    }

    /// <summary>
    /// Set related elements ids to given elements ids.
    /// </summary>
    /// <param name="elementIds"></param>
    public void SetElements(IEnumerable<int> elementIds)
    {
      ElementsIds.Clear();
      ElementsIds.AddRange(elementIds);
    }

    public double[] GetCenterCoord(IModel model)
    {
      // The centre is the average coordinate of the nodes of this stiffener's elements.
      return model.GetNodesAverageCoordinate(Elements, MeshType.Element);
    }

    public string GetCenterCoordindateDescription(IModel model)
    {
      double[] center = GetCenterCoord(model);
      // Anything other than a three-value result, including null, yields an empty string;
      // otherwise each coordinate is rounded to 2 places, e.g. [1.25; 0; 3.5].
      if (center?.Length == 3)
      {
        return $"[{center[0].Round(2)}; {center[1].Round(2)}; {center[2].Round(2)}]";
      }

      return "";
    }

    public void CalculateStiffenerParameters(IModel model, bool isFromLoading, double maxStraightnessAngle)
    {
      // When loading, the stored end nodes and width are kept; curvature and orientation are
      // always recomputed.
      if (!isFromLoading)
      {
        CalculateFirstLastNodeId(model);
        _width = PanelFinderRecognitionMethods.CalculateStiffenerWidth(model, this);
      }

      // Curvature must run first because CalculateOrientationTheSame reads _isCurved to stop
      // early.
      CalculateIsCurved(model, maxStraightnessAngle);
      CalculateOrientationTheSame(model, maxStraightnessAngle);
    }

    /// <summary>
    /// Compares each later element with the first one, both for rotation of the Y axis and for
    /// curvature of the offset axis, and can set _isCurved as a side effect. Missing or non-shape
    /// elements are skipped, and fewer than two elements leave the flag true.
    /// </summary>
    public void CalculateOrientationTheSame(IModel model, double maxStraightnessAngle)
    {
      _isOrientationTheSame = true;

      if (Elements.Count < 2)
        return;

      ModelInterface.Elements.IShapeElement prevElement = model.Elements.GetById(Elements[0]) as ModelInterface.Elements.IShapeElement;

      if (prevElement == null)
        return;

      // Despite the prev names, these hold the first element's YAxis and offset axis and are never
      // advanced, so every element is compared with the first.
      double[] prevXAxis = prevElement.YAxis;
      double[] prevXAxisOffset = prevElement.GetXAxisWithOffset();
      for (int ind = 1; ind < Elements.Count; ind++)
      {
        var curElement = model.Elements.GetById(Elements[ind]) as ModelInterface.Elements.IShapeElement;
        if (curElement == null)
          continue;

        double[] curXAxis = curElement.YAxis;
        double[] curXAxisOffset = curElement.GetXAxisWithOffset();
        double angle = Vector.AngleBetweenVectorsInDegrees(prevXAxis, curXAxis);
        // Parallel and opposite axes both count as the same orientation: (0,0,1) against (0,0,-1)
        // gives 180 degrees and passes, while 45 degrees marks it as rotated.
        if (angle >= 1.0 && angle <= 179.0)
        {
          _isOrientationTheSame = false;
          // Once orientation differs on a stiffener already known to be curved, nothing more can
          // change, so the loop stops.
          if (_isCurved)
            return;
        }

        double curvatureAngle = Vector.AngleBetweenVectorsInDegrees(prevXAxisOffset, curXAxisOffset);
        // With maxStraightnessAngle 5, a curvature angle of 10 lies in 5..175 and marks the
        // stiffener curved, while 3 or 178 counts as straight.
        if (curvatureAngle >= maxStraightnessAngle && curvatureAngle <= 180 - maxStraightnessAngle)
        {
          _isCurved = true;
          _isOrientationTheSame = false;
          return;
        }
      }
    }

    /// <summary>
    /// Uses the same first-element comparison of offset axes as CalculateOrientationTheSame; fewer
    /// than two elements, or a non-shape first element, leaves the stiffener straight.
    /// </summary>
    private void CalculateIsCurved(IModel model, double maxStraightnessAngle)
    {
      _isCurved = false;

      if (Elements.Count < 2)
        return;

      if (!(model.Elements.GetById(Elements[0]) is ModelInterface.Elements.IShapeElement prevElement))
        return;

      double[] prevXAxisOffset = prevElement.GetXAxisWithOffset();
      for (int ind = 1; ind < Elements.Count; ind++)
      {
        var curElement = model.Elements.GetById(Elements[ind]) as ModelInterface.Elements.IShapeElement;
        if (curElement == null)
          continue;

        double[] curXAxisOffset = curElement.GetXAxisWithOffset();
        double curvatureAngle = Vector.AngleBetweenVectorsInDegrees(prevXAxisOffset, curXAxisOffset);
        if (curvatureAngle >= maxStraightnessAngle && curvatureAngle <= 180 - maxStraightnessAngle)
        {
          _isCurved = true;
          return;
        }
      }
    }

    public override void Edit(IEntityId sourceEntity)
    {
      base.Edit(sourceEntity);

      // The source must be a PanelFinderBeamStiffener; any other type makes this cast throw.
      var girder = (PanelFinderBeamStiffener)sourceEntity;

      SetElements(girder.ElementsIds);

      StartNodeId = girder.StartNodeId;
      EndNodeId = girder.EndNodeId;
      StartLocation = girder.StartLocation?.Clone() ?? new Location();
      EndLocation = girder.EndLocation?.Clone() ?? new Location();

      StiffenerType = girder.StiffenerType;
      StiffenerOrGirderRecognized = girder.StiffenerOrGirderRecognized;

      // Originals are copied before the overrides so that each override setter compares against
      // the copied original and drops values equal to it.
      _lg = girder._lg;
      _lk = girder._lk;
      _lt = girder._lt;
      _width = girder._width;
      _length = girder._length;
      LgUser = girder.LgUser;
      LkUser = girder.LkUser;
      LtUser = girder.LtUser;
      WidthUser = girder.WidthUser;
      LengthUser = girder.LengthUser;

      OwnerPanel = girder.OwnerPanel;

      // Assigned to the field so the UserTitle setter's comparison with Title is bypassed.
      _userTitle = girder.UserTitle;

      IsUserDefined = girder.IsUserDefined;
      _isOrientationTheSame = girder._isOrientationTheSame;
      _isCurved = girder._isCurved;
      // Set after _isCurved so the equality check in the setter sees the copied computed flag.
      IsCurvedUser = girder.IsCurvedUser;
      // Copied into this instance's own lists rather than sharing the source's list objects.
      _relatedPlates.Clear();
      foreach (var relatedPlate in girder.RelatedPlates)
      {
        _relatedPlates.Add(relatedPlate);
      }

      _relatedGirders.Clear();
      foreach (var relatedGirder in girder.RelatedGirders)
      {
        _relatedGirders.Add(relatedGirder);
      }
      // Re-resolves plates and girders by id through OwnerPanel, which must already be set above
      // or this dereference fails.
      UpdateReferences();


      _properties.Clear();
      // Property objects are shared with the source; only the list is this instance's own.
      foreach (var prop in girder.Properties)
      {
        _properties.Add(prop);
      }

    }

    public override IEntityId Clone()
    {
      // The constructor arguments are provisional; Edit then overwrites every field, so the clone
      // shares OwnerPanel, plate, girder and property objects with this instance.
      PanelFinderBeamStiffener res = new PanelFinderBeamStiffener(Id, Title, Elements, Length, Properties, StiffenerOrGirderRecognized, OwnerPanel);
      res.Edit(this);

      return res;
    }

    /// <summary>
    /// Copying all dimension related data from the given stiffener.
    /// </summary>
    /// <param name="sourceStiffener"></param>
    public void CopyDimensionsFrom(IPanelFinderStiffener sourceStiffener)
    {
      // Copies only dimensions, identity flags, owner and end data; element ids, properties,
      // related lists, title and the computed orientation flag are left untouched.
      if (!(sourceStiffener is PanelFinderBeamStiffener st))
        throw new Exception("Unable to copy dimensions. Failed to cast source IPanelFinderStiffener to PanelFinderBeamStiffener");

      this._lg = st._lg;
      this._lk = st._lk;
      this._lt = st._lt;
      this._width = st._width;
      this._length = st._length;
      this.LgUser = sourceStiffener.LgUser;
      this.LkUser = sourceStiffener.LkUser;
      this.LtUser = sourceStiffener.LtUser;
      this.WidthUser = sourceStiffener.WidthUser;
      this.LengthUser = sourceStiffener.LengthUser;
      this.IsCurvedUser = sourceStiffener.IsCurvedUser;

      this.StiffenerOrGirderRecognized = sourceStiffener.StiffenerOrGirderRecognized;
      this.StiffenerType = sourceStiffener.StiffenerType;
      this.OwnerPanel = sourceStiffener.OwnerPanel;
      this.StartNodeId = sourceStiffener.StartNodeId;
      this.EndNodeId = sourceStiffener.EndNodeId;
      // Unlike Edit, a source without locations leaves these null instead of default Locations.
      this.StartLocation = sourceStiffener.StartLocation?.Clone();
      this.EndLocation = sourceStiffener.EndLocation?.Clone();
      this.IsUserDefined = sourceStiffener.IsUserDefined;
    }

    public double[] GetDirection(IModel model)
    {
      // Node id 0 is treated as unset and yields a zero vector.
      if (StartNodeId == 0 || EndNodeId == 0)
        return new double[] { 0, 0, 0 };

      var nodeStart = model.Nodes.GetById(StartNodeId);
      var nodeEnd = model.Nodes.GetById(EndNodeId);

      // Start (0,0,0) and end (0,3,4) give (0,3,4), normalized to (0,0.6,0.8).
      var direction = new[] { nodeEnd.X - nodeStart.X, nodeEnd.Y - nodeStart.Y, nodeEnd.Z - nodeStart.Z };
      Vector.NormalizeVector(ref direction);
      return direction;
    }

    /// <summary>
    /// Finds the elements sharing both of this element's first two nodes, then maps each related
    /// plate to the first such element that belongs to it. Plates with no shared element are left
    /// out, and a plate without an element list throws.
    /// </summary>
    public Dictionary<ModelInterface.IPanelFinderPlate, int> GetRelatedPlateElements(IModel model, int elementId)
    {
      ModelInterface.Elements.IElement curElement = model.Elements.GetById(elementId);
      List<int> startNodeElements = model.ElementsInNode[curElement.Nodes[0].Id];
      List<int> endNodeElements = model.ElementsInNode[curElement.Nodes[1].Id];

      // if we get elements, we need only first one
      int[] curElementsIds = startNodeElements.Intersect(endNodeElements).ToArray();

      var res = new Dictionary<ModelInterface.IPanelFinderPlate, int>();
      foreach (ModelInterface.IPanelFinderPlate plate in this.RelatedPlates)
      {
        if (plate.ElementsIds == null)
        {
          throw new ExceptionCalculationError($"{plate.IdTitle} from section {plate.OwnerSection.IdTitle} does not have elements");
        }
        var plateIds = curElementsIds.Intersect(plate.ElementsIds).ToArray();
        if (plateIds.Length == 0)
          continue;

        res.Add(plate, plateIds[0]);
      }
      return res;
    }

    /// <summary>
    /// Return Dictionary, where key - Plate, that has nodes of stiffener, Values - array of ids of elements of plates
    /// </summary>
    /// <param name="model"></param>
    public Dictionary<ModelInterface.IPanelFinderPlate, int[]> GetAllRelatedPlateElements(IModel model)
    {
      // Unlike the single-element overload, every related plate gets an entry, possibly an empty
      // array.
      Dictionary<ModelInterface.IPanelFinderPlate, int[]> res = new Dictionary<ModelInterface.IPanelFinderPlate, int[]>();

      foreach (ModelInterface.IPanelFinderPlate plate in this.RelatedPlates)
      {
        List<int> idsRelated = GetAllRelatedPlateElements(model, plate);

        res.Add(plate, idsRelated.ToArray());
      }

      return res;
    }

    private double[] GetXAxis(bool normalize = true)
    {
      // Needs both locations set; the vector runs from start to end and is normalized unless asked
      // otherwise.
      var vect = new Vector(EndLocation.X - StartLocation.X, EndLocation.Y - StartLocation.Y, EndLocation.Z - StartLocation.Z, normalize);
      return vect.Xyz;
    }

    public IEnumerable<int> GetNodeIdsOrdered(IModel model)
    {
      return model.GetOrderedNodes(model.GetCornerNodesByElements(Elements), new HashSet<int>(ElementsIds));
    }

    public List<int> GetAllRelatedPlateElements(IModel model, ModelInterface.IPanelFinderPlate plate)
    {
      if (plate.ElementsIds == null)
      {
        throw new ExceptionCalculationError($"{plate.IdTitle} from section {plate.OwnerSection.IdTitle} does not have elements");
      }
      // The plate's element ids form the set that RecognitionMethods.GetOnlyConnectedEntities
      // searches, starting from this stiffener's elements.
      var idsRelated = RecognitionMethods.GetOnlyConnectedEntities(model, ElementsIds, MeshType.Element, new HashSet<int>(plate.ElementsIds)).ToList();

      return idsRelated;
    }
    /// <summary>
    /// Re-syncs with a changed model: it drops element ids the model no longer returns, reloads
    /// properties from the surviving elements, finds new end nodes only if an old one disappeared,
    /// and recomputes orientation and curvature. Width is not recalculated here.
    /// </summary>
    public void UpdateElements(IModel model, ref bool isChanged, IPanelFinderSettings settings)
    {
      var updatedIds = model.Elements.GetEntities(ElementsIds).Select(elem => elem.Id).ToList();

      ModelInterface.Node.INode startNode = model.Nodes.GetById(StartNodeId);
      ModelInterface.Node.INode endNode = model.Nodes.GetById(EndNodeId);


      // isChanged is only ever raised, never cleared, so a caller can pass one flag through
      // several stiffeners and see whether any of them changed.
      if (!isChanged)
      {
        isChanged = (startNode == null || endNode == null || updatedIds.Count != ElementsIds.Count);
      }

      ElementsIds = updatedIds;

      _properties.Clear();
      _properties.AddRange(model.GetPropertiesByElements(ElementsIds));

      if (startNode == null || endNode == null)
      {
        CalculateFirstLastNodeId(model);
      }

      // Here orientation runs first, so its early exit reads _isCurved from the previous
      // calculation; CalculateIsCurved then recomputes the curvature flag from scratch.
      CalculateOrientationTheSame(model, settings.MaximumStiffenerStraightnessAngle);
      CalculateIsCurved(model, settings.MaximumStiffenerStraightnessAngle);
    }

    public void CorrectTitle(IModel model, bool includeCenterCoordinate)
    {
      // A user title always wins, so nothing is generated.
      if (!string.IsNullOrEmpty(_userTitle))
        return;

      var text = StiffenerOrGirderDummy == PanelFinderStiffenerOrGirder.Stiffener ? "Stiffener" : "Girder";
      // The dummy is always Stiffener, so section 2, panel 5, id 7 gives "Stiffener 2.5.7";
      // OwnerPanel and OwnerSection must both be set.
      Title = $"{text} {OwnerSection.Id}.{OwnerPanel.Id}.{Id}";

      if (includeCenterCoordinate)
      {
        Title = Title + " " + GetCenterCoordindateDescription(model);
      }
    }

    /// <summary>
    /// Update references to existing objects in its owner panel
    /// </summary>
    public void UpdateReferences()
    {
      // Both lists are replaced with new ones from the owner panel, matched by id, so objects from
      // another panel or an older copy are swapped for the panel's current ones.
      RelatedPlates = OwnerPanel.Plates.GetEntities(RelatedPlates.Select(plate => plate.Id));
      RelatedGirders = OwnerPanel.Stiffeners.GetEntities(RelatedGirders.Select(girder => girder.Id));
    }

    public bool IsContentEqual(IPanelFinderStiffener inputStiffener)
    {
      // Scalar and count checks run first; the index loops below rely on these counts already
      // being equal.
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

      // The static Equals treats two null locations as equal and otherwise defers to Location's
      // own equality.
      if (!Equals(StartLocation, inputStiffener.StartLocation)) return false;
      if (!Equals(EndLocation, inputStiffener.EndLocation)) return false;

      if (ElementsIds.IntersectWith(inputStiffener.ElementsIds).Count() != ElementsIds.Count) return false;

      // Plates, girders and properties are compared by position, so the same items in a different
      // order count as different.
      for (var i = 0; i < RelatedPlates.Count; i++)
      {
        var pl1 = RelatedPlates[i];
        var pl2 = inputStiffener.RelatedPlates[i];
        if (pl1.Id != pl2.Id || pl1.OwnerPanel.Id != pl2.OwnerPanel.Id || pl1.OwnerSection.Id != pl2.OwnerSection.Id) return false;
      }

      for (var i = 0; i < RelatedGirders.Count; i++)
      {
        var pl1 = RelatedGirders[i];
        var pl2 = inputStiffener.RelatedGirders[i];
        if (pl1.Id != pl2.Id || pl1.OwnerPanel.Id != pl2.OwnerPanel.Id || pl1.OwnerSection.Id != pl2.OwnerSection.Id) return false;
      }

      for (var i = 0; i < Properties.Count; i++)
      {
        var pr1 = Properties[i];
        var pr2 = inputStiffener.Properties[i];
        if (pr1.Id != pr2.Id) return false;
      }

      return true;
    }

    /// <summary>
    /// возвращает высоту полки швеллера или высоту стенки тавра
    /// </summary>
    /// <param name="model"></param>
    /// <param name="elementId"></param>
    /// <returns></returns>
    public float GetH(IModel model, int elementId)
    {
      ModelInterface.Elements.IElement curElement = model.Elements.GetById(elementId);

      // The element, its property and the beam shape may each be missing; the null-conditional
      // chain then returns 0. For an L shape, the larger leg is returned, e.g. 100 for 100 by 75.
      var lShape = ((curElement?.Property as FemBeamBase))?.ShapeA as FemShapeLBase;
      if (lShape != null)
        return (float)Math.Max(lShape.Height, lShape.Width);

      var tShape = ((curElement?.Property as FemBeamBase))?.ShapeA as FemShapeTBase;
      if (tShape != null)
        return (float)tShape.Height;

      var bar = ((curElement?.Property as FemBeamBase))?.ShapeA as IShapeRectangularBar;
      if (bar != null)
        return (float)bar.H;

      return 0;
    }

    /// <summary>
    /// возвращает вылет полки швеллера
    /// </summary>
    /// <param name="model"></param>
    /// <param name="elementId"></param>
    /// <returns></returns>
    public float GetB(IModel model, int elementId)
    {
      ModelInterface.Elements.IElement curElement = model.Elements.GetById(elementId);

      // For an L shape, the smaller leg is returned, e.g. 75 for 100 by 75; rectangular bars and
      // other shapes give 0.
      var lShape = ((curElement?.Property as FemBeamBase))?.ShapeA as FemShapeLBase;
      if (lShape != null)
        return (float)Math.Min(lShape.Height, lShape.Width);

      var tShape = ((curElement?.Property as FemBeamBase))?.ShapeA as FemShapeTBase;
      if (tShape != null)
        return (float)tShape.Width;


      return 0;
    }

    /// <summary>
    /// возвращает высоту стенки швеллера
    /// или высоту стенки тавра
    /// </summary>
    /// <param name="model"></param>
    /// <param name="elementId"></param>
    /// <returns></returns>
    public float GetHw(IModel model, int elementId)
    {
      ModelInterface.Elements.IElement curElement = model.Elements.GetById(elementId);
      var lShape = ((curElement?.Property as FemBeamBase))?.ShapeA as FemShapeLBase;
      // For an L shape, this is GetH minus GetTf: 100 by 75 with ThicknessBottom 10 gives 100 - 10
      // = 90. A rectangular bar has no flange, so its full height is returned.
      if (lShape != null)
        return GetH(model, elementId) - GetTf(model, elementId);

      var tShape = ((curElement?.Property as FemBeamBase))?.ShapeA as FemShapeTBase;
      if (tShape != null)
        return (float)(tShape.Height - tShape.ThicknessFlange);

      var bar = ((curElement?.Property as FemBeamBase))?.ShapeA as IShapeRectangularBar;
      if (bar != null)
        return (float)bar.H;

      return 0;
    }

    /// <summary>
    /// возвращает толщину стенки швеллера или тавра
    /// </summary>
    /// <param name="model"></param>
    /// <param name="elementId"></param>
    /// <returns></returns>
    public float GetTw(IModel model, int elementId)
    {
      ModelInterface.Elements.IElement curElement = model.Elements.GetById(elementId);

      var lShape = ((curElement?.Property as FemBeamBase))?.ShapeA as FemShapeLBase;
      // For an L shape, the thickness is picked by which leg is longer, and equal legs take
      // ThicknessBottom; a rectangular bar's web thickness is its B.
      if (lShape != null)
        return (float)((lShape.Height > lShape.Width) ? lShape.Thickness : lShape.ThicknessBottom);

      var tShape = ((curElement?.Property as FemBeamBase))?.ShapeA as FemShapeTBase;
      if (tShape != null)
        return (float)tShape.ThicknessWeb;

      var bar = ((curElement?.Property as FemBeamBase))?.ShapeA as IShapeRectangularBar;
      if (bar != null)
        return (float)bar.B;

      return 0;
    }

    public float GetPlateMinYield()
    {
      // The minimum, maximum and average yields are taken over the related plates only, and each
      // gives 0 when there are none.
      List<float> yields = RelatedPlates.Select(plate => plate.Yield).ToList();
      return yields.Count > 0 ? yields.Min() : 0;
    }

    public float GetPlateMaxYield()
    {
      List<float> yields = RelatedPlates.Select(plate => plate.Yield).ToList();
      return yields.Count > 0 ? yields.Max() : 0;
    }

    public float GetPlateAverageYield()
    {
      List<float> yields = RelatedPlates.Select(plate => plate.Yield).ToList();
      return yields.Count > 0 ? yields.Average() : 0;
    }

    /// <summary>
    /// возвращает толщину полки швеллера или тавра
    /// </summary>
    /// <param name="model"></param>
    /// <param name="elementId"></param>
    /// <returns></returns>
    public float GetTf(IModel model, int elementId)
    {
      ModelInterface.Elements.IElement curElement = model.Elements.GetById(elementId);

      var lShape = ((curElement?.Property as FemBeamBase))?.ShapeA as FemShapeLBase;
      // For an L shape, this takes the opposite thickness to GetTw, so the two never return the
      // same leg; equal legs take Thickness here. Rectangular bars and other shapes give 0.
      if (lShape != null)
        return (float)((lShape.Height > lShape.Width) ? lShape.ThicknessBottom : lShape.Thickness);

      var tShape = ((curElement?.Property as FemBeamBase))?.ShapeA as FemShapeTBase;
      if (tShape != null)
        return (float)tShape.ThicknessFlange;

      return 0;
    }

    /// <summary>
    /// Lists are cleared in place, so any other holder of the same list instances also sees them
    /// empty; OwnerPanel is dropped so the panel is no longer referenced.
    /// </summary>
    public override void Dispose()
    {
      ElementsIds.Clear();
      _properties.Clear();
      RelatedPlates.Clear();
      RelatedGirders.Clear();

      OwnerPanel = null;
    }

    #endregion Methods
  }
}
