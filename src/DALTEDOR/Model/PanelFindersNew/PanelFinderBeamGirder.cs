/*
 * Holds one girder that the panel finder recognised: the mesh elements it covers, its length, its
 * properties and the plates beside it, tied to an owner panel and, through that panel, to a
 * section. End nodes come first from CalculateFirstLastNodeId, and CalculateGirderParameters then
 * uses them for the length. UpdateElements later drops elements that have left the model and finds
 * the end nodes again if one of them is gone. IsContentEqual, Edit and Clone let callers compare
 * and copy girders.
 */
using System;
using ModelInterface;
using ModelInterface.Node;
using ModelInterface.Property;
using ModelInterface.Stiffened_Panel_Finder;
using DALTEDOR.Collections.Collections.Entity;
using SharedResources;
using SharedResources.Properties;
using System.Collections.Generic;
using System.Linq;

namespace DALTEDOR.Model.PanelFindersNew;

public class PanelFinderBeamGirder : EntityIdTitle, IPanelFinderGirder
{
    /// <summary>
    /// Elements returns this same list, so a change made through either one shows in both.
    /// </summary>
    public List<int> ElementsIds { get; set; } = new();

    public double Length { get; set; }

    private readonly List<IProperty> _properties = new();

    /// <summary>
    /// Edit refills this list in place, but the setter can swap in a whole different list.
    /// </summary>
    private List<IPanelFinderPlate> _relatedPlates = new();

    private string _userTitle = "";

    public IPanelFinderPanel? OwnerPanel { get; set; }

    public IPanelFinderSection? OwnerSection => OwnerPanel?.OwnerSection;

    /// <summary>
    /// This gives an empty string whenever the owner panel or its section is missing, so the
    /// OwnerPanel dereference only runs when a section was found through that panel.
    /// </summary>
    public string GetOwnerShortDescription() => OwnerSection == null
        ? ""
        : $"{Resources.PF_Panel} {OwnerSection.Id}.{OwnerPanel.Id}";

    public bool IsUserDefined { get; set; }

    public string UserTitle
    {
        get => _userTitle;
        set
        {
            // Title shows UserTitle when it is not empty, so setting the title already shown does
            // nothing. Setting the base title while no user title exists leaves _userTitle empty.
            if (string.Equals(value, Title))
                return;

            _userTitle = value;
        }
    }

    public override string Title
    {
        get => string.IsNullOrEmpty(UserTitle)
            ? base.Title
            : UserTitle;

        set => base.Title = value;
    }

    public bool IsSingleProperty => Properties.Count == 1;

    public IProperty? GetFirstProperty => Properties.Count == 0 ? null : Properties[0];

    /// <summary>
    /// This returns the live list and not a copy, so callers that add to it change the girder.
    /// </summary>
    public List<IProperty> Properties => _properties;

    public List<int> Elements => ElementsIds;

    public List<IPanelFinderPlate> RelatedPlates
    {
        get => _relatedPlates;
        set => _relatedPlates = value;
    }

    public int StartNodeId { get; set; }

    public int EndNodeId { get; set; }

    public PanelFinderBeamGirder(int id, string title, List<int> elements,
        double length, List<IProperty> properties,
        IPanelFinderPanel? ownerPanel) : base(id, title, "")
    {
        ElementsIds.AddRange(elements);
        Length = length;
        OwnerPanel = ownerPanel;
        Properties.AddRange(properties);
    }

    /// <summary>
    /// Detects the Node Id of the first and last node
    /// </summary>
    public void CalculateFirstLastNodeId(IModel model)
    {
        if (Elements.Count == 0)
            return;

        // The corner nodes of the elements are ordered along the chain of these elements, and the
        // first and last ids become the two ends.
        var ids = model.GetOrderedNodes(model.GetCornerNodesByElements(Elements), new HashSet<int>(Elements));
        // With fewer than two nodes the old end ids are kept unchanged.
        if (ids.Count < 2)
            return;

        StartNodeId = ids[0];
        EndNodeId = ids[ids.Count - 1];
    }

    /// <summary>
    /// Length is the straight distance between the end nodes, which must be set first.
    /// </summary>
    public void CalculateGirderParameters(IModel model)
    {
        INode? startNode = model.Nodes.GetById(StartNodeId);
        INode? endNode = model.Nodes.GetById(EndNodeId);
        // If either end node is missing from the model, Length keeps its old value.
        if (startNode == null || endNode == null) return;
        // This is the straight distance between the two ends, so a girder from (0,0,0) to (3,4,0)
        // gets length 5 even if its elements bend.
        Length = System.Math.Sqrt(System.Math.Pow(endNode.X - startNode.X, 2) + System.Math.Pow(endNode.Y - startNode.Y, 2) + System.Math.Pow(endNode.Z - startNode.Z, 2));
    }

    public void CorrectTitle(IModel model)
    {
        if (!string.IsNullOrEmpty(_userTitle))
            return;

        // This needs an owner panel that has a section, because both are dereferenced without a
        // check.
        Title = $"Girder {OwnerSection.Id}.{OwnerPanel.Id}.{Id}";
    }

    public bool IsContentEqual(IPanelFinderGirder inputGirder)
    {
        if (Id != inputGirder.Id)
            return false;

        // Cheap count and id checks run first so the method can return early before the set and
        // item-by-item comparisons.
        if (ElementsIds.Count != inputGirder.ElementsIds.Count)
            return false;

        if (OwnerPanel?.Id != inputGirder.OwnerPanel?.Id)
            return false;

        if (OwnerSection?.Id != inputGirder.OwnerSection?.Id)
            return false;

        if (RelatedPlates.Count != inputGirder.RelatedPlates.Count)
            return false;

        if (Properties.Count != inputGirder.Properties.Count)
            return false;

        if (IsUserDefined != inputGirder.IsUserDefined)
            return false;

        if (StartNodeId != inputGirder.StartNodeId)
            return false;

        if (EndNodeId != inputGirder.EndNodeId)
            return false;

        if (Length.IsNotEqual(inputGirder.Length))
            return false;

        if (ElementsIds.IntersectWith(inputGirder.ElementsIds).Count() != ElementsIds.Count)
            return false;

        // Plates and properties are compared by position, so the same ids in another order count
        // as different.
        for (var i = 0; i < RelatedPlates.Count; i++)
        {
            var plate1 = RelatedPlates[i];
            var plate2 = inputGirder.RelatedPlates[i];
            if (plate1.Id != plate2.Id || plate1.OwnerPanel.Id != plate2.OwnerPanel.Id)
                return false;

            if (plate1.OwnerSection.Id != plate2.OwnerSection.Id)
                return false;
        }

        for (var i = 0; i < Properties.Count; i++)
        {
            var prop1 = Properties[i];
            var prop2 = inputGirder.Properties[i];
            if (prop1.Id != prop2.Id)
                return false;
        }

        return true;
    }

    public double[] GetCenterCoord(IModel model) => model.GetNodesAverageCoordinate(Elements, MeshType.Element);

    public void UpdateElements(IModel model, ref bool isChanged, IPanelFinderSettings settings)
    {
        // Only ids that still resolve to elements in the model are kept.
        var elements = model.Elements.GetEntities(ElementsIds)
            .Select(elem => elem.Id)
            .ToList();

        INode? startNode = model.Nodes.GetById(StartNodeId);
        INode? endNode = model.Nodes.GetById(EndNodeId);
        // The flag is only ever set to true here and never back to false, so a caller can pass it
        // through several girders and learn whether any of them changed.
        if (!isChanged)
        {
            //повертає змінилась панель чи ні
            isChanged = startNode == null || endNode == null || elements.Count != ElementsIds.Count;
        }

        // The list is replaced before the end nodes are found again, so that search uses only the
        // elements that still exist.
        ElementsIds = elements;

        if (startNode == null || endNode == null)
        {
            CalculateFirstLastNodeId(model);
        }
    }

    /// <summary>
    /// The source must be a PanelFinderBeamGirder or the cast throws. Related plates are replaced.
    /// </summary>
    public override void Edit(IEntityId sourceEntity)
    {
        base.Edit(sourceEntity);
        var sourceGirder = (PanelFinderBeamGirder)sourceEntity;
        StartNodeId = sourceGirder.StartNodeId;
        EndNodeId = sourceGirder.EndNodeId;
        _userTitle = sourceGirder.UserTitle;
        IsUserDefined = sourceGirder.IsUserDefined;
        _relatedPlates.Clear();
        foreach (var relatedPlate in sourceGirder.RelatedPlates)
        {
            _relatedPlates.Add(relatedPlate);
        }
    }

    public override IEntityId Clone()
    {
        // The constructor copies elements and properties into new lists, and Edit then copies node
        // ids, user title, flag and plate references.
        var output = new PanelFinderBeamGirder(Id, Title, Elements, Length, Properties, OwnerPanel);
        output.Edit(this);
        return output;
    }

    public override void Dispose()
    {
        ElementsIds.Clear();
        _properties.Clear();
        RelatedPlates.Clear();
        OwnerPanel = null;
    }
}
