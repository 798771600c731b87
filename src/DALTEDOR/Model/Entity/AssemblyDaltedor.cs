using ModelInterface;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using DALTEDOR.Model.PanelFindersNew;
using DALTEDOR.Model.Selection;

namespace DALTEDOR.Model.Entity
{
  /// <summary>
  /// Assembly of elements whose stiffened panel sections and welds are found from a cloned
  /// selection.
  /// </summary>
  public class AssemblyDaltedor : EntityIdTitle
  {
    public override EntityType EntityType => EntityType.Components;

    public SelectionRule Selection
    {
      get { return _selection; }
      // The setter clones, so the assembly never shares the caller's selection.
      set { _selection = value.Clone(); }
    }
    /// <summary>
    /// Gets all sections in assembly.
    /// </summary>
    public ICollectionIdTitle<IPanelFinderSection> Sections => _sections;

    /// <summary>
    /// Gets all welds in assembly.
    /// </summary>
    public ICollectionIdTitle<IWeld> Welds => _welds;

    /// <summary>
    /// Tolerance angle for Section definition
    /// </summary>
    public int SectionsAngleTolerance = 3;   // º

    /// <summary>
    /// Tolerance angle for Weld definition
    /// </summary>
    public int WeldsAngleTolerance = 3;      // º


    private ICollectionIdTitle<IPanelFinderSection> _sections = new CollectionIdTitle<IPanelFinderSection>();
    private readonly ICollectionIdTitle<IWeld> _welds = new CollectionIdTitle<IWeld>();
    private SelectionRule _selection;


    public AssemblyDaltedor(int id, string title, string description, IModel model, IRecognitionTools recognitionTools)
      : base(id, title, description)
    {
      _selection = new SelectionRule(model, recognitionTools, MeshType.Element);
    }

    /// <summary>
    /// Finds all sections with SectionsAngleTolerance as the curvature angle tolerance, keeps the
    /// finder's collection, then analyses custom sections with the same tolerance.
    /// </summary>
    public void AnalyzeAssembly(IProgressPercentCallback callBack)
    {
      callBack.Begin();
      callBack.SetTaskName("Initialization");

      var finder = new StiffenedPanelFinder(_selection);
      finder.PanelFinderSettings.MaximumPlateEdgeCurvationAngle = SectionsAngleTolerance;
      finder.FindAllSections(_selection.Model, callBack, false);
      // Replaces the collection rather than copying it, so later finder changes to Sections show
      // up here.
      _sections = finder.Sections;
      
      finder.AnalyzeCustomSections(_selection.Model, callBack);
      callBack.End();
    }

    /// <summary>
    /// Appends clones of the source's sections and welds to the existing lists instead of replacing
    /// them; a source of another type throws on the cast.
    /// </summary>
    public override void Edit(IEntityId sourceEntity)
    {
      base.Edit(sourceEntity);

      var source = (AssemblyDaltedor)sourceEntity;
      _sections.AddRange(source._sections.Clone());
      _welds.AddRange(source._welds.Clone());
    }

    public override IEntityId Clone()
    {
      // The new assembly starts empty, so the edit call fills it with exactly the source's items.
      var result = new AssemblyDaltedor(Id, Title, Description, Selection.Model, Selection.RecognitionTools);
      ((EntityId)result).Edit(this);
      return result;
    }
  }
}
