/*
 * Keeps a snapshot of a finite element model's materials, properties, nodes and elements as maps
 * keyed by id, location and element centre, and uses that snapshot to carry recognition results
 * over to a changed model. The snapshot is written to and read back from a Base64 binary string
 * through SaveModelData and LoadModelData, or copied straight from a model. IsModelChanged first
 * synchronizes the maps, which points each saved id at the current object matching it by id,
 * value, location or centre, or at null when nothing matches. It then compares the live saved ids
 * with the model's ids. RecognitionRecovery reruns each non-empty finder on the current model and
 * merges the old results into the new ones, translating stored ids through those maps and
 * recording conflicts where user edits cannot be carried over. Dispose empties the maps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using Entity;
using Entity.Elements;
using Entity.Props;
using Entity.Shapes;
using Microsoft.VisualBasic;
using ModelInterface;
using ModelInterface.BeamSectionsFinder;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.ConnectionFinders;
using ModelInterface.ConnectionFinders.Braces;
using ModelInterface.ConnectionFinders.Connections;
using ModelInterface.Elements;
using ModelInterface.Enums;
using ModelInterface.Joint_Finder;
using ModelInterface.Material;
using ModelInterface.Model;
using ModelInterface.Node;
using ModelInterface.Property;
using ModelInterface.Shape;
using ModelInterface.Stiffened_Panel_Finder;
using ModelInterface.StressGradient;
using ModelInterface.Weld_Finder;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using SharedResources;
using SharedResources.Message;
using SharedResources.Properties;
// ReSharper disable FormatStringProblem

namespace DALTEDOR.Model
{
	/// <summary>
	/// Every map starts empty. LoadModelData fills them with snapshot objects keyed by their saved
	/// ids, and a later synchronize replaces values in place with current-model objects, so keys
	/// stay the saved ids while the values change.
	/// </summary>
	public class FemModelMapped : IMappedModel, IDisposable
	{
		#region Dictionaries
		
		/// <summary>
		/// Maps a saved material id to a material. After a synchronize the value is the matching
		/// current material, or null when nothing matched; IsModelChanged counts only entries with
		/// a positive key and a non-null value.
		/// </summary>
		public Dictionary<int, IMaterial> MaterialIdObjectMap = new Dictionary<int, IMaterial>();
		
		/// <summary>
		/// Maps a saved property id to a property and is kept like the material map: a current
		/// property that matches by type and shape replaces the value, and null marks a saved
		/// property with no counterpart.
		/// </summary>
		public Dictionary<int, IProperty> PropertyIdObjectMap = new Dictionary<int, IProperty>();

		/// <summary>
		/// Maps a saved node id to a node. SynchronizeNodes points an entry at the current node
		/// found at the same location, so a renumbered node still resolves from its old id;
		/// recovery code reads current ids through this map.
		/// </summary>
		public Dictionary<int, INode> NodeIdObjectMap = new Dictionary<int, INode>();
		
		/// <summary>
		/// Maps a location to a node, filled on load with the first node seen at each location.
		/// Recovery finds current nodes by coordinates here, and SynchronizeNodes swaps each value
		/// for the current node at that location.
		/// </summary>
		public Dictionary<ILocation, INode> NodeIdObjectMapXyz = new Dictionary<ILocation, INode>();

		/// <summary>
		/// Maps a saved element id to an element. After a synchronize a value is the current
		/// element matched by id or by centre, or null when a current element carries that id but
		/// matched neither way.
		/// </summary>
		public Dictionary<int, IElement> ElementIdObjectMap = new Dictionary<int, IElement>();

		/// <summary>
		/// Maps an element centre to the first loaded element with that centre. It is written only
		/// on load, so its values keep the saved ids, which SynchronizeElements uses to find the
		/// entry to point at a new element.
		/// </summary>
		public Dictionary<Location, IElement> ElementIdObjectMapCenter = new Dictionary<Location, IElement>();

		/// <summary>
		/// Maps a node id to the ids of the loaded elements that use it; GetElementsInNode rebuilds
		/// it after each load and SynchronizeElementsInNode prunes it.
		/// </summary>
		public Dictionary<int, HashSet<int>> ElementsInNodesObjectMap = new Dictionary<int, HashSet<int>>();
		/// <summary>
		/// Each tuple pairs the old items, the issue found and the new items they conflict with.
		/// RecognitionRecovery replaces this list with an empty one before the panel step.
		/// </summary>
		public List<Tuple<List<IPanelFinderPlate>, PlateConflictIssue, List<IPanelFinderPlate>>> ConflictPlates { get; private set; } = new List<Tuple<List<IPanelFinderPlate>, PlateConflictIssue, List<IPanelFinderPlate>>>();

		/// <summary>
		/// Filled during weld recovery when a user-modified weld and its matching new weld have
		/// different numbers of weld parts.
		/// </summary>
		public List<Tuple<List<IWeld>, WeldConflictIssue, List<IWeld>>> ConflictWelds { get; private set; } = new List<Tuple<List<IWeld>, WeldConflictIssue, List<IWeld>>>();
		/// <summary>
		/// Filled when a modified member in one of the beam member finder's Finders has submembers
		/// that no longer line up with the newly found member.
		/// </summary>
		public List<Tuple<List<IBeamMember>, BeamMemberConflictIssue, List<IBeamMember>>> BeamMemberConflicts { get; private set; } = new List<Tuple<List<IBeamMember>, BeamMemberConflictIssue, List<IBeamMember>>>();
		/// <summary>
		/// Replaced with an empty list before the beam section step of each recovery.
		/// </summary>
		public List<Tuple<List<ModelInterface.BeamSectionsFinder.IBeamSection>, BeamMemberConflictIssue, List<ModelInterface.BeamSectionsFinder.IBeamSection>>> BeamSectionsConflicts { get; private set; } = new List<Tuple<List<ModelInterface.BeamSectionsFinder.IBeamSection>, BeamMemberConflictIssue, List<ModelInterface.BeamSectionsFinder.IBeamSection>>>();
		/// <summary>
		/// Node ids of the joints rebuilt during joint recovery; cleared by Dispose.
		/// </summary>
		private readonly HashSet<int> _changedJoints = new HashSet<int>();
		#endregion
		#region CheckTools
		/// <summary>
		/// True when at least one of the joint, beam member, panel, weld or beam section finders
		/// holds results; the connection finder is not part of this test.
		/// </summary>
		public bool IsToolNotEmpty(IRecognitionTools tools)
		{
			return IsJointFinderNotEmpty(tools) || IsBeamMemberFinderNotEmpty(tools) || IsPanelFinderNotEmpty(tools) || IsWeldFinderNotEmpty(tools) || IsBeamSectionFinderNotEmpty(tools);
		}
		
		private static bool IsWeldFinderNotEmpty(IRecognitionTools tools)
		{
			return tools.WeldFinder.Welds.Count > 0;
		}

		private static bool IsPanelFinderNotEmpty(IRecognitionTools tools)
		{
			return tools.StiffenedPanelFinder.Sections.Count > 0;
		}

		private static bool IsBeamMemberFinderNotEmpty(IRecognitionTools tools)
		{
			return tools.BeamMemberFinder.BeamMembers.Count > 0;

		}
		
		private static bool IsJointFinderNotEmpty(IRecognitionTools tools)
		{
			return tools.JointFinder.Joints.Count > 0;
		}

		private static bool IsBeamSectionFinderNotEmpty(IRecognitionTools tools)
		{
			return tools.BeamSectionsFinder.BeamSections.Count > 0;
		}
		
		/// <summary>
		/// RecognitionRecovery uses this to decide whether the connection step runs.
		/// </summary>
		private static bool IsConnectionFinderNotEmpty(IRecognitionTools tools)
		{
			return tools.ConnectionFinder.Connections.Count > 0;
		}
		#endregion
		
		#region Check
		/// <summary>
		/// This is not a read-only check: Synchronize rewrites the maps against the model first, so
		/// afterwards the values point at current objects whatever the result. Each category passes
		/// only when the number of live saved ids equals the model's count and every such id is
		/// also a current id. Example: ten live material ids where saved id 3 now maps to current
		/// material 7 give an intersection of nine, so the model counts as changed even though the
		/// counts agree.
		/// </summary>
		public bool IsModelChanged(IModel model)
		{
			Logger.Log("Recognition recovery: IsModelChanged check start");
			// This must run before the comparisons: it nulls the saved entries without a
			// counterpart, and the non-null filters below then leave those entries out.
			Synchronize(model);
			
			// Keys of zero or below and nulled entries are skipped. A count mismatch alone reports
			// a change, and each category returns at its first failed test, so the later progress
			// messages are not logged.
			int[] materialIdNotNull = MaterialIdObjectMap.Where(pair => pair.Value != null && pair.Key > 0).Select(pair => pair.Key).ToArray();
			if (materialIdNotNull.Length != model.Materials.Count)
			{
				return true;
			}
			int count = materialIdNotNull.IntersectWith(model.Materials.GetIds()).Count();
			if (count != materialIdNotNull.Length)
			{
				return true;
			}

			
			Logger.Log("Recognition recovery: IsModelChanged - Materials check pass (1/4); next Properties check");
			
			int[] propertyIdNotNull = PropertyIdObjectMap.Where(pair => pair.Value != null && pair.Key > 0).Select(pair => pair.Key).ToArray();
			if (propertyIdNotNull.Length != model.Properties.Count)
			{
				return true;
			}
			count = propertyIdNotNull.IntersectWith(model.Properties.GetIds()).Count();
			if (count != propertyIdNotNull.Length)
			{
				return true;
			}
			
			Logger.Log("Recognition recovery: IsModelChanged - Properties check pass (2/4); next Nodes check");

			int[] nodeIdNotNull = NodeIdObjectMap.Where(pair => pair.Value != null && pair.Key > 0).Select(pair => pair.Key).ToArray();
			if (nodeIdNotNull.Length != model.Nodes.Count)
			{
				return true;
			}
			count = nodeIdNotNull.IntersectWith(model.Nodes.GetIds()).Count();
			if (count != nodeIdNotNull.Length)
			{
				return true;
			}
			
			Logger.Log("Recognition recovery: IsModelChanged - Nodes check pass (3/4); next Elements check");

			int[] elementIdNotNull = ElementIdObjectMap.Where(pair => pair.Value != null && pair.Key > 0).Select(pair => pair.Key).ToArray();
			// Unlike the earlier categories, both the count test and the intersection are computed
			// before deciding, and the final log line is written only when the elements also pass.
			bool isTheSameLength = elementIdNotNull.Length == model.Elements.Count;
			count = elementIdNotNull.IntersectWith(model.Elements.GetIds()).Count();
			bool isModelChanged = !isTheSameLength || count != elementIdNotNull.Length;
			if (!isModelChanged)
			{
				Logger.Log("Recognition recovery: IsModelChanged - Elements check pass (4/4)");
			}
			return isModelChanged;
		}
		
		/// <summary>
		/// The steps run in the order nodes, materials, properties, elements, then elements per
		/// node, and each step reads and writes only its own maps. The returned value is always
		/// true.
		/// </summary>
		private bool Synchronize(IModel model)
		{
			Logger.Log("Recognition recovery: Synchronize start");
			Logger.Log("Recognition recovery: Synchronize Nodes");
			SynchronizeNodes(model);
			
			Logger.Log("Recognition recovery: Synchronize Materials");
			SynchronizeMaterials(model);
			
			Logger.Log("Recognition recovery: Synchronize Properties");
			SynchronizeProperties(model);
			
			Logger.Log("Recognition recovery: Synchronize Elements");
			SynchronizeElements(model);
			
			Logger.Log("Recognition recovery: Synchronize ElementsInNode");
			SynchronizeElementsInNode(model);
			
			Logger.Log("Recognition recovery: Synchronize end");
			return true;
		}

		/// <summary>
		/// A node at a known location is remapped from its old id to the new node, so a renumbered
		/// node still resolves. The addedNodes list is filled but not read afterwards.
		/// </summary>
		private void SynchronizeNodes(IModel model)
		{
			List<INode> addedNodes = new List<INode>();
			foreach (INode node in model.Nodes)
			{
				// Nodes whose location was not saved are not added to either map, so a node at a
				// new location never resolves. Example: saved node 5 at (0,0,0) and current node
				// 12 at the same point give NodeIdObjectMapXyz[(0,0,0)] = node 12 and
				// NodeIdObjectMap[5] = node 12.
				if (NodeIdObjectMapXyz.ContainsKey(node.Location))
				{
					INode mappedNode = NodeIdObjectMapXyz[node.Location];
					NodeIdObjectMapXyz[node.Location] = node;
					// mappedNode is the value before this replacement, so its Id is the saved id,
					// unless an earlier current node at the same location already replaced it.
					NodeIdObjectMap[mappedNode.Id] = node;
				}
				else
				{
					if (NodeIdObjectMap.ContainsKey(node.Id)) 
						continue;
					addedNodes.Add(node);
				}
			}
		}
		
		/// <summary>
		/// A saved material keeps its id when the current material with that id has the same
		/// property values within 1e-10. Otherwise any saved entry with equal values is pointed at
		/// the current material. With no match, the saved id is set to null if it exists, or the
		/// current material is added under its own id. Example: saved material 3 with values P and
		/// current material 7 with P give MaterialIdObjectMap[3] = material 7.
		/// </summary>
		private void SynchronizeMaterials(IModel model)
		{
			foreach (IMaterial material in model.Materials)
			{
				if (MaterialIdObjectMap.ContainsKey(material.Id))
				{
					IMaterial mappedMaterial = MaterialIdObjectMap[material.Id];
					if (mappedMaterial.Properties.IsEqual(material.Properties, 1e-10))
					{
						MaterialIdObjectMap[material.Id] = material;
						continue;
					}
				}

				// With no match FirstOrDefault returns the default pair, whose Value is null, and
				// the test below checks exactly that. When several saved entries have equal
				// values, the first in enumeration order is taken.
				KeyValuePair<int, IMaterial> pair =
					MaterialIdObjectMap.FirstOrDefault(p => p.Value != null && 
					                                        p.Value.Properties.IsEqual(material.Properties, 1e-10));
				if (pair.Value == null)
				{
					if (MaterialIdObjectMap.ContainsKey(material.Id))
					{
						MaterialIdObjectMap[material.Id] = null;
					}
					else
					{
						MaterialIdObjectMap.Add(material.Id, material);
					}
				}
				else
					MaterialIdObjectMap[pair.Key] = material;
			}

		}
		
		/// <summary>
		/// Follows the same scheme as SynchronizeMaterials, with IsPropertiesEqual as the match
		/// test.
		/// </summary>
		private void SynchronizeProperties(IModel model)
		{
			foreach (IProperty property in model.Properties)
			{
				if (PropertyIdObjectMap.ContainsKey(property.Id))
				{
					IProperty mappedProperty = PropertyIdObjectMap[property.Id];
					if (IsPropertiesEqual(mappedProperty, property))
					{
						PropertyIdObjectMap[property.Id] = property;
						continue;
					}
				}

				KeyValuePair<int, IProperty> pair =
					PropertyIdObjectMap.FirstOrDefault(p => p.Value != null &&
					                                        IsPropertiesEqual(p.Value, property));
				if (pair.Value == null)
				{
					if (PropertyIdObjectMap.ContainsKey(property.Id))
					{
						PropertyIdObjectMap[property.Id] = null;
					}
					else
					{
						PropertyIdObjectMap.Add(property.Id, property);
					}
				}
				else
					PropertyIdObjectMap[pair.Key] = property;
			}
		}

		/// <summary>
		/// Two properties match when their types are equal and, if both carry an original shape,
		/// those shapes share shape type and orientation. Only type and orientation of the shape
		/// are compared, and when just one side has a shape the property type alone decides.
		/// Example: two properties of one type whose shapes have the same type and orientation but
		/// different sizes count as equal.
		/// </summary>
		private bool IsPropertiesEqual(IProperty mappedProperty, IProperty originalProperty)
		{
			if (mappedProperty.Type == originalProperty.Type)
			{
				IShape mappedAnchorShape = (mappedProperty as IShapedProperty)?.ShapeAOriginal;
				IShape originalAnchorShape = (originalProperty as IShapedProperty)?.ShapeAOriginal;
				if (mappedAnchorShape != null 
				    && originalAnchorShape != null)
				{
					if (mappedAnchorShape.Type == originalAnchorShape.Type
					    && mappedAnchorShape.Orientation == originalAnchorShape.Orientation)
					{
						return true;
					}
				}
				else
				{
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// An element keeps its id when IsElementsEqual accepts the current element with that id.
		/// Otherwise the current element's centre, averaged from its corner nodes in the model, is
		/// looked up among the saved centres, and the saved element found there has its id pointed
		/// at the current element. Current elements that match nothing are not added.
		/// </summary>
		private void SynchronizeElements(IModel model)
		{
			foreach (IElement element in model.Elements)
			{
				if (ElementIdObjectMap.ContainsKey(element.Id))
				{
					IElement mappedElement = ElementIdObjectMap[element.Id];
					if (IsElementsEqual(mappedElement, element))
					{
						ElementIdObjectMap[element.Id] = element;
						continue;
					}
				}

				// Location is the dictionary key, so this lookup depends on Location's equality
				// and hash; no tolerance is applied here.
				Location centre = new Location(model.GetNodesAverageCoordinate(element.GetCornerNodesIds(), MeshType.Node));
				IElement mappedElementCentre = ElementIdObjectMapCenter.ContainsKey(centre)
					? ElementIdObjectMapCenter[centre]
					: null;
				
				if (mappedElementCentre == null)
				{
					if (ElementIdObjectMap.ContainsKey(element.Id))
					{
						ElementIdObjectMap[element.Id] = null;
					}
				}
				else
					ElementIdObjectMap[mappedElementCentre.Id] = element;
			}
		}
		
		/// <summary>
		/// For each slot of the model's per-node element lists, the stored set is cut down to the
		/// ids present in both. Example: a stored set {4, 9} and a current list [9, 11] leave {9}.
		/// A slot with no stored set is compared against an empty set, so its intersection is
		/// always empty and no new slot is ever added.
		/// </summary>
		private void SynchronizeElementsInNode(IModel model)
		{
			for (int i = 0; i < model.ElementsInNode.Length; i++)
			{
				// A null list is read as empty, which empties any stored set for that slot.
				List<int> actualElementIds = model.ElementsInNode[i] ?? new List<int>();
				HashSet<int> mappedList = ElementsInNodesObjectMap.ContainsKey(i)
					? ElementsInNodesObjectMap[i]
					: new HashSet<int>();

				int[] actualNotNullElements = actualElementIds.Where(id => mappedList.Contains(id)).ToArray();
				if (ElementsInNodesObjectMap.ContainsKey(i))
				{
					ElementsInNodesObjectMap[i] = new HashSet<int>(actualNotNullElements);
				}
				else if (actualNotNullElements.Length != 0)
					ElementsInNodesObjectMap.Add(i, new HashSet<int>(actualNotNullElements));

			}
		}

		/// <summary>
		/// Elements of the same topology match when they are point or convection elements, when
		/// both have no nodes, or when their centre arrays agree within 1e-10. If either side is
		/// null the method returns true, so an entry set to null by an earlier synchronize is
		/// filled again with the current element of the same id.
		/// </summary>
		private bool IsElementsEqual(IElement mappedElement, IElement originalElement)
		{
			if (mappedElement != null && originalElement != null)
			{
				if (mappedElement.Topology == originalElement.Topology)
				{
					if (mappedElement.Topology == ElementTopology.Point || mappedElement.Topology == ElementTopology.ConvectionHeatTransfer)
						return true;
					if (mappedElement.Nodes.Count == 0 && originalElement.Nodes.Count == 0)
						return true;
					// The saved element's centre comes from the snapshot nodes it was built with
					// at load, so it reflects the saved coordinates.
					if (mappedElement.GetCenterArray.IsEqual(originalElement.GetCenterArray, 1e-10))
					{
						return true;
					}
				}
			}

			return mappedElement == null || originalElement == null;
		}
		
		/// <summary>
		/// Writes nodes, materials, properties and elements in that order, each as a count followed
		/// by records. LoadModelData(string) reads them back in the same order, so a change to one
		/// writer needs the same change to its reader.
		/// </summary>
		public string SaveModelData(IModel model)
		{
			MemoryStream memoryStream = new MemoryStream();
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			
			StoreNodes(model, binaryWriter);
			StoreMaterials(model, binaryWriter);
			StoreProperties(model, binaryWriter);
			StoreElements(model, binaryWriter);

			// The writer leaves the position at the end of the stream; rewinding lets the reader
			// return every byte written.
			memoryStream.Position = 0;
			BinaryReader binaryReader = new BinaryReader(memoryStream);
			byte[] data = binaryReader.ReadBytes((int)memoryStream.Length);
			
			binaryWriter.Close();
			binaryReader.Close();
			memoryStream.Close();
			return StringConverter.ConvertBytesToBase64String(data);
		}
		
		
		/// <summary>
		/// Each record is an int id followed by X, Y and Z as doubles.
		/// </summary>
		private static void StoreNodes(IModel model, BinaryWriter binaryWriter)
		{
			binaryWriter.Write(model.Nodes.Count);
			foreach (INode node in model.Nodes)
			{
				binaryWriter.Write(node.Id);
				binaryWriter.Write(node.X);
				binaryWriter.Write(node.Y);
				binaryWriter.Write(node.Z);
			}
		}
		
		/// <summary>
		/// Each record is an int id and seven doubles, in the order LoadMaterials passes them to
		/// the Material constructor.
		/// </summary>
		private void StoreMaterials(IModel model, BinaryWriter binaryWriter)
		{
			binaryWriter.Write(model.Materials.Count);
			foreach (IMaterial material in model.Materials)
			{
				binaryWriter.Write(material.Id);
				binaryWriter.Write(material.YoungModulus);
				binaryWriter.Write(material.ShearModulus);
				binaryWriter.Write(material.PoissonRatio);
				binaryWriter.Write(material.Shear);
				binaryWriter.Write(material.MassDensity);
				binaryWriter.Write(material.TensileStrength);
				binaryWriter.Write(material.YieldStress);
			}
		}

		/// <summary>
		/// Each record holds the id, the type as an int, the material id and a flag that says
		/// whether the property is shaped. Only when the flag is set do the shape type, orientation
		/// and Nastran-orientation flag follow.
		/// </summary>
		private void StoreProperties(IModel model, BinaryWriter binaryWriter)
		{
			binaryWriter.Write(model.Properties.Count);
			foreach (IProperty property in model.Properties)
			{
				binaryWriter.Write(property.Id);
				binaryWriter.Write((int)property.Type);
				// Zero stands for no material. On load it resolves to null unless a material was
				// saved under id 0.
				binaryWriter.Write(property.Material?.Id ?? 0);
				if (property is IShapedProperty shapedProperty)
				{
					binaryWriter.Write(true);
					binaryWriter.Write((int)shapedProperty.ShapeAOriginal.Type);
					binaryWriter.Write((int)shapedProperty.ShapeAOriginal.Orientation);
					binaryWriter.Write(shapedProperty.ShapeAOriginal.SetOrientationFromModelForNastranShapes);
				}
				else
				{
					binaryWriter.Write(false);
				}
			}
		}

		/// <summary>
		/// Each record holds the id, the topology as an int, the property id (0 when there is none)
		/// and the corner node ids written by WriteIntList.
		/// </summary>
		private void StoreElements(IModel model, BinaryWriter binaryWriter)
		{
			binaryWriter.Write(model.Elements.Count);
			foreach (IElement element in model.Elements)
			{
				binaryWriter.Write(element.Id);
				binaryWriter.Write((int)element.Topology);
				binaryWriter.Write(element.Property?.Id ?? 0);
				binaryWriter.WriteIntList(element.GetCornerNodesIds().ToList());
			}
		}
		
		/// <param name="source">Model Data as string</param>
		public bool LoadModelData(string source)
		{
			// Empty input returns false, and so does any exception while decoding or reading. The
			// maps are not cleared first, so entries read before a failure stay, and a key that is
			// already present makes Add throw, which also ends in false.
			if (string.IsNullOrEmpty(source))
			{
				return false;
			}
			MemoryStream memoryStream = null;
			BinaryReader binaryReader = null;
			try
			{
				memoryStream = new MemoryStream(StringConverter.ConvertBase64StringToBytes(source));
				binaryReader = new BinaryReader(memoryStream);

				Logger.Log("Recognition recovery: Loading mapped model");
				Logger.Log("Recognition recovery: Load nodes");
				LoadNodes(binaryReader);

				Logger.Log("Recognition recovery: Load Materials");
				LoadMaterials(binaryReader);

				Logger.Log("Recognition recovery: Load Properties");
				LoadProperties(binaryReader);

				Logger.Log("Recognition recovery: Load Elements");
				LoadElements(binaryReader);

				Logger.Log("Recognition recovery: Get Elements in node");
				// The per-node element sets are rebuilt only after the elements exist, because
				// they are read from the elements' node lists.
				GetElementsInNode();

			}
			catch (Exception e)
			{
				Logger.Log(e);
				return false;
			}
			finally
			{
				binaryReader?.Close();
				memoryStream?.Close();
			}

			return true;
		}
		
		/// <summary>
		/// Builds the same snapshot directly from a model, copying ids, coordinates, material
		/// values, and shape type and orientation into new objects. A null model returns false, and
		/// any exception is logged and returns false.
		/// </summary>
		public bool LoadModelData(IModel model)
		{
			if (model == null)
				return false;
			try
			{
				Logger.Log("Recognition recovery: Loading mapped model from IModel");
				Logger.Log("Recognition recovery: Load nodes");
				LoadNodes(model.Nodes);
				Logger.Log("Recognition recovery: Load Materials");
				LoadMaterials(model.Materials);
				Logger.Log("Recognition recovery: Load Properties");
				LoadProperties(model.Properties);
				Logger.Log("Recognition recovery: Load Elements");
				LoadElements(model.Elements);
				Logger.Log("Recognition recovery: Get Elements in node");
				GetElementsInNode();

			}
			catch (Exception e)
			{
				Logger.Log(e);
				return false;
			}
			return true;
		}
		/// <summary>
		/// The running index i becomes the node's index. A repeated id makes Add throw, while a
		/// repeated location keeps its first node.
		/// </summary>
		private void LoadNodes(BinaryReader binaryReader)
		{
			int count = binaryReader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int id = binaryReader.ReadInt32();
				double x = binaryReader.ReadDouble();
				double y = binaryReader.ReadDouble();
				double z = binaryReader.ReadDouble();
				Node node = new Node(id, x, y, z, i);
				NodeIdObjectMap.Add(id, node);
				if (!NodeIdObjectMapXyz.ContainsKey(node.Location))
					NodeIdObjectMapXyz.Add(node.Location, node);
			}
		}
		
		private void LoadNodes(IEnumerable<INode> nodes)
		{
			foreach (INode n in nodes)
			{
				// The index is copied from the source node rather than taken from the enumeration
				// order.
				var node = new Node(n.Id, n.X, n.Y, n.Z, n.Index);
				NodeIdObjectMap.Add(n.Id, node);
				if (!NodeIdObjectMapXyz.ContainsKey(node.Location))
					NodeIdObjectMapXyz.Add(node.Location, node);
			}
		}

		private void LoadMaterials(BinaryReader binaryReader)
		{
			int count = binaryReader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int id = binaryReader.ReadInt32();
				double youngModulus = binaryReader.ReadDouble();
				double shearModulus = binaryReader.ReadDouble();
				double poissonRatio = binaryReader.ReadDouble();
				double shear = binaryReader.ReadDouble();
				double massDensity = binaryReader.ReadDouble();
				double tensileStrength = binaryReader.ReadDouble();
				double yieldStress = binaryReader.ReadDouble();
				// The title is not in the stream, so materials loaded from a string have an empty
				// title; the order of the value array matches StoreMaterials.
				Material material = new Material(id, "", new[]
				{
					youngModulus, shearModulus, poissonRatio, shear, massDensity, tensileStrength, yieldStress
				});
				MaterialIdObjectMap.Add(id, material);
			}
		}
		
		private void LoadMaterials(IEnumerable<IMaterial> materials)
		{
			foreach (IMaterial m in materials)
			{
				var material = new Material(m.Id, m.Title, new[]
				{
					m.YoungModulus, m.ShearModulus, m.PoissonRatio, m.Shear, m.MassDensity, m.TensileStrength, m.YieldStress
				});
				MaterialIdObjectMap.Add(m.Id, material);
			}
		}

		/// <summary>
		/// The material id is resolved through the materials loaded just before; an id missing
		/// there leaves the property without a material. Shape dimensions are not stored, so the
		/// shape is created from an empty value array with only its type and orientation set.
		/// </summary>
		private void LoadProperties(BinaryReader binaryReader)
		{
			int count = binaryReader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int id = binaryReader.ReadInt32();
				FemPropertyType propertyType = (FemPropertyType)binaryReader.ReadInt32();
				int materialId = binaryReader.ReadInt32();
				IMaterial mappedMaterial = MaterialIdObjectMap.ContainsKey(materialId) ? MaterialIdObjectMap[materialId] : null;
				IProperty mappedProperty = FemProperty.Create(id, propertyType);
				mappedProperty.Material = mappedMaterial;

				var isShape = binaryReader.ReadBoolean();
				if (isShape)
				{
					var shapedProperty = mappedProperty as IShapedProperty;
					var shapeType = (ShapeType)binaryReader.ReadInt32();
					OrientDirection shapeOrientation = (OrientDirection)binaryReader.ReadInt32();
					var shape = FemShape.CreateWithoutProperties(shapeType, new double[]{}, true);
					shape.Orientation = shapeOrientation;

					// This must mirror the writer. Above update number 96 the Nastran flag is read
					// from the stream; otherwise no byte is read, and the flag is set when the
					// application type is Ansys.
					if (ApplicationSession.GetInstance().UpdateNumberInFile > 96)
					{
						bool isNastran = binaryReader.ReadBoolean();
						shape.SetOrientationFromModelForNastranShapes = isNastran;
					}
					else
					{
						shape.SetOrientationFromModelForNastranShapes = Context.Get().AppType == AppName.Ansys;
					}
					// If the created property is not shaped, the shape bytes have still been read,
					// so the stream stays aligned, but the shape is dropped.
					if (shapedProperty != null)
						shapedProperty.ShapeAOriginal =  shape;
				}
				
				PropertyIdObjectMap.Add(id, mappedProperty);
			}
		}
		
		private void LoadProperties(IEnumerable<IProperty> properties)
		{
			foreach (IProperty p in properties)
			{
				// A property without a material gives the key -1, so the lookup never dereferences
				// a null material.
				IMaterial mappedMaterial = MaterialIdObjectMap.ContainsKey(p.Material?.Id ?? -1) ? MaterialIdObjectMap[p.Material.Id] : null;
				IProperty mappedProperty = FemProperty.Create(p.Id, p.Type);
				mappedProperty.Material = mappedMaterial;

				if (p is IShapedProperty shapedP)
				{
					var shapedProperty = mappedProperty as IShapedProperty;
					var shape = FemShape.CreateWithoutProperties(shapedP.ShapeAOriginal.Type, new double[]{}, true);
					shape.Orientation = shapedP.ShapeAOriginal.Orientation;
					shape.SetOrientationFromModelForNastranShapes = shapedP.ShapeAOriginal.SetOrientationFromModelForNastranShapes;

					if (shapedProperty != null)
						shapedProperty.ShapeAOriginal =  shape;
				}
				
				PropertyIdObjectMap.Add(p.Id, mappedProperty);
			}
		}

		private void LoadElements(IEnumerable<IElement> elements)
		{
			foreach (IElement e in elements)
			{
				IProperty mappedProperty = PropertyIdObjectMap.ContainsKey(e.Property?.Id ?? -1) ? PropertyIdObjectMap[e.Property.Id] : null;
				FillElements(e.GetCornerNodesIds(), mappedProperty, e.Id, e.Topology);
			}
		}
		private void LoadElements(BinaryReader binaryReader)
		{
			int count = binaryReader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int id = binaryReader.ReadInt32();
				// The stored int is narrowed to a byte before the cast, so only its low eight bits
				// select the topology.
				ElementTopology topology = (ElementTopology)((byte)binaryReader.ReadInt32());
				int propertyId = binaryReader.ReadInt32();
				IProperty mappedProperty = PropertyIdObjectMap.ContainsKey(propertyId) ? PropertyIdObjectMap[propertyId] : null;
				List<int> cornerIds = binaryReader.ReadIntList();
				
				FillElements(cornerIds, mappedProperty, id, topology);
			}
		}

		/// <summary>
		/// Corner ids without a loaded node are dropped, so an element can end up with fewer nodes
		/// than it had. The element class follows the property: shaped, line, or plate or volume (a
		/// face element for Ansys or Femap), and a plain element otherwise, which includes a null
		/// property. Only the first element per id and per centre is kept.
		/// </summary>
		private void FillElements(IEnumerable<int> cornerIds, IProperty mappedProperty, int id, ElementTopology topology)
		{
			INode[] nodes = cornerIds
				.Select(cornerId => NodeIdObjectMap.ContainsKey(cornerId) ? NodeIdObjectMap[cornerId] : null).ToArray();
			nodes = nodes.Where(node => node != null).ToArray();
			IElement element;
			if (mappedProperty is IShapedProperty)
			{
				element = new FemShapeElement(id, 0, topology, mappedProperty, 0, 0, 0, null, nodes, new int[12], new double[6]);
			}
			else if (mappedProperty is ILineProperty)
			{
				element = new FemLineElement(id, 0, topology, mappedProperty, nodes);
			}
			else if (mappedProperty is IPlateProperty || mappedProperty?.DaltedorTopology == DaltedorElementTopology.Volume)
			{
				element = DALTEDOR.FEM.Context.Get().AppType == AppName.Ansys ? new FemFaceElementAnsys(id, 0, topology, mappedProperty, nodes) : (IElement)new FemFaceElementFemap(id, 0, topology, mappedProperty, nodes);
			}
			else
			{
				element = new FemElement(id, 0, topology, mappedProperty, nodes);
			}	
			
			if (!ElementIdObjectMap.ContainsKey(id))
			{
				ElementIdObjectMap.Add(id, element);
			}
			
			// This centre comes from the element's loaded nodes; SynchronizeElements later looks
			// up current elements' averaged corner coordinates against these keys.
			Location centre = new Location(element.GetCenterArray);
			if (!ElementIdObjectMapCenter.ContainsKey(centre))
			{
				ElementIdObjectMapCenter.Add(centre, element);
			}
		}
		
		/// <summary>
		/// Replaces the map with a new dictionary, then adds each element id to every node it uses.
		/// Example: element 1 on nodes 3 and 4 and element 2 on nodes 4 and 5 give 3→{1}, 4→{1, 2}
		/// and 5→{2}.
		/// </summary>
		private void GetElementsInNode()
		{
			ElementsInNodesObjectMap = new Dictionary<int, HashSet<int>>();
			foreach (KeyValuePair<int,IElement> pair in ElementIdObjectMap)
			{
				var elementId = pair.Value.Id;
				foreach (INode node in pair.Value.Nodes)
				{
					if (!ElementsInNodesObjectMap.ContainsKey(node.Id))
					{
						ElementsInNodesObjectMap.Add(node.Id, new HashSet<int> {elementId});
					}
					else
						ElementsInNodesObjectMap[node.Id].Add(elementId);
				}
			}
		}
		
		#endregion Check
		
		#region Recover
		
		/// <summary>
		/// The recovery steps read saved ids through the maps, so they yield current ids only after
		/// a synchronize such as the one IsModelChanged runs. The steps run in a fixed order:
		/// welds, panels, joints, beam members, beam sections, connections. Each runs only when its
		/// finder holds results, and the conflict lists are emptied before their step whether or
		/// not it runs.
		/// </summary>
		public void RecognitionRecovery(IRecognitionTools recognitionTools)
		{
			Logger.Log("Recognition recovery: start");
			
			bool needUpdateFinder = IsWeldFinderNotEmpty(recognitionTools);
			Logger.Log($"Recognition recovery: WeldFinder (need update:{needUpdateFinder})");
			ConflictWelds = new List<Tuple<List<IWeld>, WeldConflictIssue, List<IWeld>>>();
			if (needUpdateFinder)
				RecoverWeldFinder(recognitionTools.WeldFinder, recognitionTools);
			
			needUpdateFinder = IsPanelFinderNotEmpty(recognitionTools);
			Logger.Log($"Recognition recovery: PanelFinder (need update:{needUpdateFinder})");
			ConflictPlates = new List<Tuple<List<IPanelFinderPlate>, PlateConflictIssue, List<IPanelFinderPlate>>>();
			if (needUpdateFinder)
				RecoverPanelFinder(recognitionTools.StiffenedPanelFinder, recognitionTools);
			
			needUpdateFinder = IsJointFinderNotEmpty(recognitionTools);
			Logger.Log($"Recognition recovery: JointFinder (need update:{needUpdateFinder})");
			if (needUpdateFinder)
				RecoverJoints(recognitionTools);
			
			needUpdateFinder = IsBeamMemberFinderNotEmpty(recognitionTools);
			Logger.Log($"Recognition recovery: BeamMemberFinder (need update:{needUpdateFinder})");
			BeamMemberConflicts = new List<Tuple<List<IBeamMember>, BeamMemberConflictIssue, List<IBeamMember>>>();
			if (needUpdateFinder)
				RecoverBeamMembers(recognitionTools);
			
			needUpdateFinder = IsBeamSectionFinderNotEmpty(recognitionTools);
			Logger.Log($"Recognition recovery: BeamSectionsFinder (need update:{needUpdateFinder})");
			BeamSectionsConflicts = new List<Tuple<List<ModelInterface.BeamSectionsFinder.IBeamSection>, BeamMemberConflictIssue, List<ModelInterface.BeamSectionsFinder.IBeamSection>>>();
			if (needUpdateFinder)
				RecoverBeamSections(recognitionTools);
			
			needUpdateFinder = IsConnectionFinderNotEmpty(recognitionTools);
			Logger.Log($"Recognition recovery: ConnectionFinder (need update:{needUpdateFinder})");
			if (needUpdateFinder)
				RecoverConnections(recognitionTools);

			Logger.Log("Recognition recovery: end");
		}

		/// <summary>
		/// Only conditions defined by custom nodes are changed; their element and node ids are
		/// translated through the maps.
		/// </summary>
		public void RecoverStressGradient(IStressGradientTool recognitionTools)
		{
			Logger.Log("Calculation tools recovery: Stress Gradient");
			foreach (IStressGradientCondition condition in recognitionTools.Conditions)
			{
				if (condition is IStressGradientConditionByCustomNodes conditionCustomNodes)
				{
					RecoverStressGradientConditionByCustomNodes(conditionCustomNodes);
				}
			}
		}
		/// <summary>
		/// Each id becomes the id of the current object its saved id maps to, or 0 when the saved
		/// id is unknown or maps to null. Example: saved element 15 pointed at current element 42
		/// sets the reference id to 42.
		/// </summary>
		private void RecoverStressGradientConditionByCustomNodes(IStressGradientConditionByCustomNodes conditionCustomNodes)
		{
			var refElId = conditionCustomNodes.ReferenceElementId;
			conditionCustomNodes.ReferenceElementId = !ElementIdObjectMap.ContainsKey(refElId) ? 0 : (ElementIdObjectMap[refElId]?.Id ?? 0);
			
			var relElId = conditionCustomNodes.RelatedElementId;
			conditionCustomNodes.RelatedElementId = !ElementIdObjectMap.ContainsKey(relElId) ? 0 : (ElementIdObjectMap[relElId]?.Id ?? 0);

			for (int i = 0; i < conditionCustomNodes.NodePairs.Count; i++)
			{
				ReferenceRelatedNodesPair pair = conditionCustomNodes.NodePairs[i];
				var refNodeId = pair.ReferenceNodeId;
				pair.ReferenceNodeId = !NodeIdObjectMap.ContainsKey(refNodeId) ? 0 : (NodeIdObjectMap[refNodeId]?.Id ?? 0);
				var relNodeId = pair.RelatedNodeId;
				pair.RelatedNodeId = !NodeIdObjectMap.ContainsKey(relNodeId) ? 0 : (NodeIdObjectMap[relNodeId]?.Id ?? 0);
			}
		}
		
		/// <summary>
		/// Null until the beam member step has run; after that it holds the freshly searched clone
		/// that recovery compared against.
		/// </summary>
		public IBeamMemberFinderMultiple NewBeamMemberFinder
		{
			get { return _newFinder; }
		}
		
		IBeamMemberFinderMultiple _newFinder = null;
		/// <summary>
		/// Set by the beam section step once its clone has been searched.
		/// </summary>
		public IBeamSectionsFinder NewBeamSectionsFinder
		{
			get { return _newBeamSectionsFinder; }
		}

		IBeamSectionsFinder _newBeamSectionsFinder = null;
		/// <summary>
		/// Set by the panel step before the new sections are searched.
		/// </summary>
		public IStiffenedPanelFinder NewPanelFinder
		{
			get { return _newPanelFinder; }
		}
		
		IStiffenedPanelFinder _newPanelFinder = null;
		/// <summary>
		/// Set by the weld step before the new weld search runs.
		/// </summary>
		public IWeldFinder NewWeldFinder
		{
			get { return _weldFinder; }
		}
		
		IWeldFinder _weldFinder = null;
		/// <summary>
		/// Set by the connection step once its clone has been searched.
		/// </summary>
		public IConnectionFinder NewConnectionFinder
		{
			get { return _newConnectionFinder; }
		}
		
		IConnectionFinder _newConnectionFinder = null;
		
		#region Joint
		/// <summary>
		/// Searches a cleared clone of the joint finder on the current model and rebuilds the
		/// current finder from it. Every old joint is queued for removal. Where its location still
		/// has a node, the new joint there is used, a user-defined joint the new search missed is
		/// created again, and user element types are carried over for modified joints. Any
		/// exception is logged and ends the step, possibly part-way through.
		/// </summary>
		private void RecoverJoints(IRecognitionTools recognitionTools)
		{
			try
			{
				IJointFinder newJointFinder = recognitionTools.JointFinder.Clone();
				newJointFinder.RemoveAll();
				newJointFinder.FindAllJoints();
				
				IJointFinder currentJointFinder = recognitionTools.JointFinder;
				List<int> removedJointIds = new List<int>();
				List<INode> rebuildedNodesId = new List<INode>();
				foreach (KeyValuePair<int, IComplexJoint> jointPair in currentJointFinder.Joints)
				{
					IComplexJoint currentJoint = jointPair.Value;
					INode nodeById = recognitionTools.Model.Nodes.GetById(currentJoint.NodeId);
					// Joints are matched by location, so a renumbered node still finds its joint;
					// joints whose location has no node are dropped.
					INode nodeByLocation = FindNodeByLocation(currentJoint.Location);
					removedJointIds.Add(jointPair.Key);
					if (nodeByLocation != null)
					{
						INode node = NodeIdObjectMapXyz[currentJoint.Location];
						if (node != null)
						{
							IComplexJoint newJoint = newJointFinder.GetJointByNodeId(node.Id);
							// Element types are copied only when the old joint was modified or the
							// new search found no joint here; otherwise the new joint is taken as
							// found.
							if (currentJoint.IsModified() || newJoint == null)
							{
								if (currentJoint.UserDefined && newJoint == null)
								{
									//Create user created joint
									newJointFinder.AddJoint(node.Id, true);
									newJoint = newJointFinder.GetJointByNodeId(node.Id);
								}

								if (newJoint != null)
								{
									foreach (IJointData elemData in currentJoint.Elements)
									{
										// Only element data that is marked modified and whose
										// saved id is in the element map is carried over.
										if (ElementIdObjectMap.ContainsKey(elemData.Id) && elemData.Modified)
										{
											ModifyJointElementType(recognitionTools.Model, elemData, currentJoint, newJoint);
										}
									}
								}
							}

							// A new joint whose single type is None is neither kept nor counted,
							// so its old joint simply ends up removed.
							if (newJoint != null && newJoint.GetSingleType() != ElementJointType.None)
							{
								rebuildedNodesId.Add(node);
								_changedJoints.Add(node.Id);
							}
						}
					}
				}
				
				// All old joints are removed before any addition, so an old joint under the same
				// node id does not block the Add below.
				foreach (var id in removedJointIds)
				{
					currentJointFinder.Joints.Remove(id);
				}
				foreach (var node in rebuildedNodesId)
				{
					var newJoint = newJointFinder.GetJointByNodeId(node.Id);
					if (newJoint != null && !currentJointFinder.Joints.ContainsKey(node.Id))
						currentJointFinder.Joints.Add(node.Id, newJoint);
				}
				// The removed count is the number of old joints minus the rebuilt ones. Example:
				// five old joints with three rebuilt report 3 updated and 2 removed.
				Msg.Simple($"Joint Finder: {rebuildedNodesId.Count} joint(s) updated. {removedJointIds.Count - rebuildedNodesId.Count} removed.");

			}
			catch (Exception e)
			{
				Logger.Log(e);
			}
		}
		
		private INode FindNodeByLocation(ILocation location)
		{
			return NodeIdObjectMapXyz.ContainsKey(location) ? NodeIdObjectMapXyz[location] : null;
		}

		private static bool NodeIsRenumbered(INode node, INode nodeByLocation)
		{
			return !node.Equals(nodeByLocation);
		}

		private static bool IsAllElementsExist(IMesh model, IComplexJoint joint)
		{
			return joint.Elements.All(elementData => model.Elements.GetById(elementData.Id) != null);
		}

		/// <summary>
		/// Carries the user's element type over to the new joint element that leaves the joint in
		/// the same direction. Each direction is a vector from the joint node to the element's
		/// other end. When the angle between the old vector and a new one is zero within 1e-10,
		/// that new element takes the old type and modified flag. Example: an old member running
		/// along +X from the joint passes its type to the new member that also runs along +X.
		/// </summary>
		private void ModifyJointElementType(IMesh model, IJointData currentElemData, IComplexJoint currentJoint, IComplexJoint newJoint)
		{
			IElement element = ElementIdObjectMap[currentElemData.Id];
			if (element == null)
				return;
			
			INode commonNode = NodeIdObjectMap[currentJoint.NodeId];
			// The end not at the joint is taken: NodesIDs[1] when NodesIDs[0] is the new joint's
			// node, otherwise NodesIDs[0].
			int secondNodeId = element.NodesIDs[0] == newJoint.NodeId ? element.NodesIDs[1] : element.NodesIDs[0];
			INode secondNode = NodeIdObjectMap[secondNodeId];
			Vector currentRefVector = new Vector(secondNode.X - commonNode.X,
				secondNode.Y - commonNode.Y, secondNode.Z - commonNode.Z, true);
			
			foreach (IJointData newElemData in newJoint.Elements)
			{
				IElement elementNew = model.Elements.GetById(newElemData.Id);
				int secondNodeIdNew = elementNew.NodesIDs[0] == newJoint.NodeId ? elementNew.NodesIDs[1] : elementNew.NodesIDs[0];
				INode secondNodeNew = model.Nodes.GetById(secondNodeIdNew);
				Vector newRefVector = new Vector(secondNodeNew.X - commonNode.X,
					secondNodeNew.Y - commonNode.Y, secondNodeNew.Z - commonNode.Z, true);

				if (Vector.AngleBetweenVectors(currentRefVector, newRefVector).IsZero(1E-10))
				{
					newElemData.Type = currentElemData.Type;
					newElemData.Modified = currentElemData.Modified;
				}
			}
		}
		#endregion 
		#region BeamMember
		/// <summary>
		/// Searches a cleared clone of the beam member finder on the current model, keeps it as
		/// NewBeamMemberFinder, and merges it into the current finder and each of its Finders.
		/// Unmodified matches take the new data and keep their id. Modified matches keep their data
		/// but take new element and end node ids, and unmatched members are removed. Leftover new
		/// members are added under fresh ids unless they match a member the user had removed.
		/// </summary>
		private void RecoverBeamMembers(IRecognitionTools recognitionTools)
		{
			IBeamMemberFinderMultiple newFinder = recognitionTools.BeamMemberFinder.Clone();
			newFinder.RemoveAll();
			newFinder.FindBeamMembers();
			_newFinder = newFinder;
			HashSet<IBeamMember> removedMembers = new HashSet<IBeamMember>(); 
			// These sets are indexed in step with Finders; the loops below use the same i for the
			// current finder's Finders, these sets and newFinder.Finders.
			HashSet<IBeamMember>[] ignoreExternal = new HashSet<IBeamMember>[recognitionTools.BeamMemberFinder.Finders.Length];
			for (int i = 0; i < ignoreExternal.Length; i++)
			{
				ignoreExternal[i] = new HashSet<IBeamMember>();
			}
			// Starts as every new member; each match removes its new member, so whatever remains
			// at the end is added as new.
			HashSet<IBeamMember> createdMembers = new HashSet<IBeamMember>(newFinder.BeamMembers);
			HashSet<IBeamMember>[] createdMembersExternal = new HashSet<IBeamMember>[newFinder.Finders.Length];
			for (int i = 0; i < createdMembersExternal.Length; i++)
			{
				createdMembersExternal[i] = new HashSet<IBeamMember>(newFinder.Finders[i].BeamMembers);
			}

			int updatedMembersCount = 0;
			Dictionary<int, int> matchedMembersId = new Dictionary<int, int>();
			foreach (IBeamMember member in recognitionTools.BeamMemberFinder.BeamMembers)
			{
				int id = member.Id;
				// Matching uses the node ids found at the member's start and end locations, in
				// that order, so a reversed member does not match.
				IBeamMember newMember = GetMemberByLocations(newFinder.BeamMembers, member.StartLocation, member.EndLocation);
				
				if (newMember != null)
				{
					if (!member.Modified)
					{
						// The id is assigned again after Edit, so the member keeps the id it had
						// before.
						member.Edit(newMember);
						member.Id = id;
					}
					else
					{
						// A modified member keeps its own data and takes only the new element ids
						// and start and end node ids.
						UpdateMemberEntities(member, newMember);
					}
					createdMembers.Remove(newMember);
					// Maps the new member's id to the kept old id; external members added later
					// are renumbered through this map.
					matchedMembersId[newMember.Id] = id;
					updatedMembersCount++;
				}
				else
				{
					removedMembers.Add(member);
				}
				// Each of the Finders is looked up by the main member's id, so external members
				// are tied to main members by id.
				for (int i = 0; i < recognitionTools.BeamMemberFinder.Finders.Length; i++)
				{
					IBeamMember externalMember = recognitionTools.BeamMemberFinder.Finders[i].BeamMembers.GetById(id);
					if (externalMember == null)
						continue;
					
					newMember = GetMemberByLocations(newFinder.Finders[i].BeamMembers, externalMember.StartLocation, externalMember.EndLocation);
					if (newMember != null)
					{
						if (!externalMember.Modified)
						{
							externalMember.Edit(newMember);
							externalMember.Id = id;
						}
						else
						{
							
							BeamMemberConflictIssue conflictType = default(BeamMemberConflictIssue);
							// When the submembers still line up, each is updated by index:
							// unmodified ones take the new data, modified ones take only new
							// element and node ids. Otherwise the member keeps its data, its ids
							// are translated through the maps, and a conflict is recorded.
							if (!AreSubmembersChanged(externalMember, newMember, ref conflictType))
							{
								UpdateMemberEntities(externalMember, newMember);
								for (int s = 0; s < externalMember.SubMembers.Count; s++)
								{
									ISubMember sub = externalMember.SubMembers[s];
									ISubMember newSub = newMember.SubMembers[s];
									if (!sub.Modified)
									{
										sub.Edit(newSub);
									}
									else
									{
										UpdateMemberEntities(sub, newSub);
									}
								}
							}
							else
							{
								UpdateElementsAndNodesIds(externalMember);
								BeamMemberConflicts.Add(new Tuple<List<IBeamMember>, BeamMemberConflictIssue, List<IBeamMember>>(new List<IBeamMember>(){externalMember}, conflictType, new List<IBeamMember>(){newMember}));
							}
						}
						createdMembersExternal[i].Remove(newMember);
					}
					else
					{
						// Unmatched external members are collected here and removed from their
						// finder after the loop.
						ignoreExternal[i].Add(externalMember);
					}
				}
			}
			foreach (var m in removedMembers)
			{
				recognitionTools.BeamMemberFinder.BeamMembers.Remove(m);
			}
			for (var i = 0; i < recognitionTools.BeamMemberFinder.Finders.Length; i++)
			{
				foreach (var m in ignoreExternal[i])
				{
					recognitionTools.BeamMemberFinder.Finders[i].BeamMembers.Remove(m.Id);
				}
			}
			
			// The user's removed list is copied and cleared. Only entries that still match a new
			// member are put back, refreshed, so the rest are dropped.
			HashSet<IBeamMember> removedAfterRecoveryMembers = new HashSet<IBeamMember>(recognitionTools.BeamMemberFinder.RemovedBeamMembers);
			recognitionTools.BeamMemberFinder.RemovedBeamMembers.Clear();
			int addedMembersCount = 0; 
			Dictionary<int,int> addedMembersId = new Dictionary<int, int>();
			
			foreach (IBeamMember newMember in createdMembers)
			{
				// FollowingId is read before the Add, so it is the id the added member receives.
				int id = recognitionTools.BeamMemberFinder.BeamMembers.FollowingId;
				IBeamMember newBeamMember = newMember.Clone() as IBeamMember;
				if (newBeamMember is null)
					continue;
				int id2 = newBeamMember.Id;
				// Recorded before the removed-list check, so this entry also exists for members
				// that end up in the removed list.
				addedMembersId.Add(id2, id);
				// A new member that matches a removed member's end locations refreshes that
				// removed entry instead of being added, which keeps the user's removal in place.
				IBeamMember foundedMember = removedAfterRecoveryMembers.FirstOrDefault(m => FindNodeByLocation(m.StartLocation).Id == newBeamMember.StartNodeId 
				                                                                            && FindNodeByLocation(m.EndLocation).Id == newBeamMember.EndNodeId);
				if (foundedMember != null)
				{
					foundedMember.Edit(newBeamMember);
					recognitionTools.BeamMemberFinder.RemovedBeamMembers.Add(foundedMember);
					continue;
				}

				newBeamMember.Id = id;
				recognitionTools.BeamMemberFinder.BeamMembers.Add(newBeamMember);
				addedMembersCount++;
			}

			
			HashSet<IBeamMember>[] removedAfterRecoveryMembersExternal = new HashSet<IBeamMember>[recognitionTools.BeamMemberFinder.Finders.Length];
			for (var i = 0; i < recognitionTools.BeamMemberFinder.Finders.Length; i++)
			{
				removedAfterRecoveryMembersExternal[i] = new HashSet<IBeamMember>(recognitionTools.BeamMemberFinder.Finders[i].RemovedBeamMembers);
				recognitionTools.BeamMemberFinder.Finders[i].RemovedBeamMembers.Clear();
			}
			
			for (var i = 0; i < recognitionTools.BeamMemberFinder.Finders.Length; i++)
			{
				// An added external member takes the id of the main member with the same new id:
				// the freshly added one, or else the old member it matched.
				foreach (IBeamMember newMember in createdMembersExternal[i])
				{
					IBeamMember newBeamMember = newMember.Clone() as IBeamMember;
					if (newBeamMember is null)
						continue;
					IBeamMember foundedMember = removedAfterRecoveryMembersExternal[i].FirstOrDefault(m => FindNodeByLocation(m.StartLocation).Id == newBeamMember.StartNodeId 
					                                                                                       && FindNodeByLocation(m.EndLocation).Id == newBeamMember.EndNodeId);
                    if (foundedMember != null)
                    {
                    	foundedMember.Edit(newBeamMember);
                    	recognitionTools.BeamMemberFinder.Finders[i].RemovedBeamMembers.Add(foundedMember);
                    	continue;
                    }
                    // Throws KeyNotFoundException when an external new member has no counterpart
                    // among the added or matched main members.
                    newBeamMember.Id = addedMembersId.TryGetValue(newBeamMember.Id, out int mainId) ? mainId : matchedMembersId[newBeamMember.Id];
                    recognitionTools.BeamMemberFinder.Finders[i].BeamMembers.Add(newBeamMember);
				}
			}
			// The removed count covers main members only, and the conflicts come from the Finders.
			Msg.Simple($"{Resources.BeamMemberFinder} Recovery: {updatedMembersCount} member(s) updated; {addedMembersCount} added; " +
			                   $"{removedMembers.Count} removed; {BeamMemberConflicts.Count} conflicted.");
		}

		/// <summary>
		/// Searches a cleared clone of the connection finder and pairs each old connection with an
		/// unclaimed new one. A match replaces the old connection with a copy of the new one under
		/// the old id, title and description, and unmatched old connections are removed at the end.
		/// Removed connections that still match stay in the removed list and claim their new one.
		/// Unclaimed new connections are added under fresh ids.
		/// </summary>
		private void RecoverConnections(IRecognitionTools recognitionTools)
		{
			IConnectionFinder newConnFinder = recognitionTools.ConnectionFinder.Clone() as IConnectionFinder;
			if (newConnFinder == null)
				return;
			newConnFinder.Connections.Clear();
			newConnFinder.FindConnections();
			
			_newConnectionFinder = newConnFinder;
			
			HashSet<IBaseConnection> removedConnections = new HashSet<IBaseConnection>();
			int updatedConnectionsCount = 0;
			// The loop runs over a copy because matched entries are replaced in the live
			// collection inside it.
			IBaseConnection[] oldConnections = recognitionTools.ConnectionFinder.Connections.ToArray();
			HashSet<IBaseConnection> newConnections = new HashSet<IBaseConnection>();
			
			foreach (IBaseConnection conn in oldConnections)
			{
				IBaseConnection newConnection = GetConnectionByCoordinate(newConnFinder.Connections, conn,newConnections);
				
				if (newConnection != null)
				{
					IBaseConnection clonedEntity = GetClonedConnectionEntities(conn, newConnection);
					recognitionTools.ConnectionFinder.Connections.ReplaceEntityAt(recognitionTools.ConnectionFinder.Connections.IndexOf(conn), clonedEntity);
					updatedConnectionsCount++;
					// A claimed new connection is skipped by later searches, so two old
					// connections never take the same new one.
					newConnections.Add(newConnection);
				}
				else
				{
					removedConnections.Add(conn);
				}
			}
			
			IBaseConnection[] oldConnectionsRemoved = recognitionTools.ConnectionFinder.ConnectionsRemoved.ToArray();
			// Cleared and then refilled, so removed connections without a match are dropped.
			recognitionTools.ConnectionFinder.ConnectionsRemoved.Clear();

			foreach (IBaseConnection conn in oldConnectionsRemoved)
			{
				IBaseConnection newConnection = GetConnectionByCoordinate(newConnFinder.Connections, conn, newConnections);
				
				if (newConnection != null)
				{
					newConnections.Add(newConnection);
					recognitionTools.ConnectionFinder.ConnectionsRemoved.Add(GetClonedConnectionEntities(conn, newConnection));
				}
			}

			int addedConnectionsCount = 0;
			// New connections claimed by a current or a removed connection are skipped here.
			foreach (IBaseConnection newConnection in newConnFinder.Connections)
			{
				if (!newConnections.Contains(newConnection))
				{
					int id = recognitionTools.ConnectionFinder.Connections.FollowingId;
					IBaseConnection clonedEntity = newConnection.CloneDirectType<IBaseConnection>();
					clonedEntity.Id = id;
					recognitionTools.ConnectionFinder.Connections.Add(clonedEntity);
					addedConnectionsCount++;
				}
			}

			// Removal comes after the additions, so FollowingId is read while the unmatched old
			// connections are still present.
			foreach (var conn in removedConnections)
			{
				recognitionTools.ConnectionFinder.Connections.Remove(conn);
			}
			Msg.Simple($@"{Resources.ConnectionsFinder} Recovery: {updatedConnectionsCount} connection(s) updated; {addedConnectionsCount} added; " +
			                   $" {removedConnections.Count} removed;");
		}

		private IBaseConnection GetClonedConnectionEntities(IBaseConnection currentConnection,
			IBaseConnection newConnection)
		{
			IBaseConnection clonedEntity = newConnection.CloneDirectType<IBaseConnection>(); 
			clonedEntity.Id = currentConnection.Id;
			clonedEntity.Title = currentConnection.Title;
			clonedEntity.Description = currentConnection.Description;
			return clonedEntity;
		}

		/// <summary>
		/// Matching is by ids, not coordinates. Every element, joint node and brace element id of
		/// the old connection must translate through the maps, or there is no match. A new
		/// connection matches when it is unclaimed, its counts equal the translated lists and all
		/// its ids lie in the translated sets. Example: old elements {10, 11} and joint node 3,
		/// with 10→20, 11→21 and 3→8, match new elements {21, 20} with joint node 8 and the same
		/// brace elements.
		/// </summary>
		private IBaseConnection GetConnectionByCoordinate(ICollectionIdTitle<IBaseConnection> newFinderConnections, IBaseConnection connection, HashSet<IBaseConnection> foundedNewConnections)
		{
			IBaseConnection GetConnection()
			{
				var elementIds = GetElementIdsRecovered(connection.ElementIDs);
				// A shorter list means that some element id was unknown or mapped to null.
				if (elementIds.Count != connection.ElementIDs.Count)
					return null;
				var nodeIds = GetNodeIdsRecovered(connection.JointNodes);
				if (nodeIds.Count != connection.JointNodes.Count)
					return null;
				
				List<IBrace> lstBraces = connection.GetBraces();
				var braceElementIds = GetElementIdsRecovered(lstBraces.Select(b => b.ElementId));
				if (braceElementIds.Count != lstBraces.Count)
					return null;

				HashSet<int> braceSetElements = new HashSet<int>(braceElementIds);
				HashSet<int> setElements = new HashSet<int>(elementIds);
				HashSet<int> setNodes = new HashSet<int>(nodeIds);
				
				foreach (var newConnection in newFinderConnections)
				{
					if (foundedNewConnections.Contains(newConnection))
						continue;

					if (newConnection.ElementIDs.Count != elementIds.Count)
						continue;
					if (newConnection.JointNodes.Count != nodeIds.Count)
						continue;

					bool isNodesConsist = newConnection.JointNodes.All(id => setNodes.Contains(id));
					if (!isNodesConsist)
						continue;
					
					var lstNewBraces = newConnection.GetBraces();
					if (lstNewBraces.Count != braceElementIds.Count)
						continue;
					bool isNewBraceElementsConsist = lstNewBraces.All(b => braceSetElements.Contains(b.ElementId));
					if (!isNewBraceElementsConsist)
						continue;

					bool isElementsConsist = newConnection.ElementIDs.All(id => setElements.Contains(id));
					if (isElementsConsist)
					{
						return newConnection;
					}
				}

				return null;
			}
			var resultConn = GetConnection();
			return resultConn;
		}

		/// <summary>
		/// Old sections are matched by exact coordinate equality and type. Matched sections are
		/// edited from the new section and unmatched ones are removed. Sections found only by the
		/// new search are not added.
		/// </summary>
		private void RecoverBeamSections(IRecognitionTools recognitionTools)
		{
			IBeamSectionsFinder newFinder = recognitionTools.BeamSectionsFinder.Clone() as IBeamSectionsFinder;
			if (newFinder == null)
				return;
			newFinder.BeamSections.Clear();
			newFinder.FindAllBeamSections();
			_newBeamSectionsFinder = newFinder;

			HashSet<ModelInterface.BeamSectionsFinder.IBeamSection> removedSections = new HashSet<ModelInterface.BeamSectionsFinder.IBeamSection>();
			int updatedSectionsCount = 0;
			foreach (ModelInterface.BeamSectionsFinder.IBeamSection section in recognitionTools.BeamSectionsFinder.BeamSections)
			{
				ModelInterface.BeamSectionsFinder.IBeamSection newSection = GetBeamSectionByCoordinate(newFinder.BeamSections, section.Coordinate, section.Type);
				if (newSection != null)
				{
					UpdateBeamSectionEntities(section, newSection);
					updatedSectionsCount++;
				}
				else
				{
					removedSections.Add(section);
				}
			}

			foreach (var section in removedSections)
			{
				recognitionTools.BeamSectionsFinder.BeamSections.Remove(section);
			}
			Msg.Simple($@"{Resources.BeamSectionsFinder} Recovery: {updatedSectionsCount} beam section(s) updated;  {removedSections.Count} removed;");
		}

		/// <summary>
		/// Element ids that are unknown or mapped to null are dropped; such node ids become 0.
		/// </summary>
		private void UpdateElementsAndNodesIds(IBeamMember currentMember)
		{
			currentMember.ElementsIds = GetElementIdsRecovered(currentMember.ElementsIds);
			currentMember.StartNodeId = GetNodeIdRecovered(currentMember.StartNodeId);
			currentMember.EndNodeId = GetNodeIdRecovered(currentMember.EndNodeId);
			foreach (ISubMember subBeam in currentMember.SubMembers)
			{
				subBeam.ElementsIds = GetElementIdsRecovered(subBeam.ElementsIds);
				subBeam.StartNodeId = GetNodeIdRecovered(subBeam.StartNodeId);
				subBeam.EndNodeId = GetNodeIdRecovered(subBeam.EndNodeId);
			}
		}

		/// <summary>
		/// Unknown ids and ids mapped to null both give 0.
		/// </summary>
		private int GetNodeIdRecovered(int nodeId)
		{
			return NodeIdObjectMap.ContainsKey(nodeId) ? (NodeIdObjectMap[nodeId]?.Id ?? 0) : 0;
		}

		private ModelInterface.BeamSectionsFinder.IBeamSection GetBeamSectionByCoordinate(IEnumerable<ModelInterface.BeamSectionsFinder.IBeamSection> beamSections, 
			double coordinate, ModelInterface.BeamSectionsFinder.BeamSectionType type)
		{
			// Coordinates are compared with ==, so no tolerance applies.
			return beamSections.FirstOrDefault(x => x.Coordinate==coordinate && x.Type==type);
		}

		private static void UpdateBeamSectionEntities(ModelInterface.BeamSectionsFinder.IBeamSection currentSection, ModelInterface.BeamSectionsFinder.IBeamSection newSection)
		{
			currentSection.Edit(newSection);
		}
		
		/// <summary>
		/// Refills the element id list in place rather than assigning a new one, and copies the end
		/// node ids; all other member data is kept.
		/// </summary>
		private static void UpdateMemberEntities(IBeamMemberBase currentMember, IBeamMemberBase newMember)
		{
			currentMember.ElementsIds.Clear();
			currentMember.ElementsIds.AddRange(newMember.ElementsIds);
			currentMember.StartNodeId = newMember.StartNodeId;
			currentMember.EndNodeId = newMember.EndNodeId;
		}

		/// <summary>
		/// An end location without a node gives a null id, which never equals an int id, so members
		/// with such an end never match.
		/// </summary>
		private IBeamMember GetMemberByLocations(IEnumerable<IBeamMember> beamMembers, ILocation start, ILocation end)
		{
			INode startNode = FindNodeByLocation(start);
			INode endNode = FindNodeByLocation(end);
			IBeamMember foundMember = beamMembers
				.FirstOrDefault(bm => bm.StartNodeId == startNode?.Id && bm.EndNodeId == endNode?.Id);
			return foundMember;
		}
		
		/// <summary>
		/// Submembers are compared by index, and for each pair both ends of the current submember
		/// must equal one of the new submember's ends, in either direction. Example: a current
		/// submember from A to B matches a new one from B to A, but one from A to C reports
		/// SubmembersLengthChanged.
		/// </summary>
		private static bool AreSubmembersChanged(IBeamMember currentMember, IBeamMember newMember, ref BeamMemberConflictIssue conflict)
		{
			if (currentMember.SubMembers.Count != newMember.SubMembers.Count)
			{
				conflict = BeamMemberConflictIssue.SubmembersCountChanged;
				return true;
			}
			
			for (int i = 0; i < currentMember.SubMembers.Count; i++)
			{
				ILocation currentSubStart = currentMember.SubMembers[i].StartLocation;
				ILocation currentSubEnd = currentMember.SubMembers[i].EndLocation;
				ILocation newSubStart = newMember.SubMembers[i].StartLocation;
				ILocation newSubEnd = newMember.SubMembers[i].EndLocation;
				if ((!(currentSubStart.Equals(newSubStart) || currentSubStart.Equals(newSubEnd)))
				    || (!(currentSubEnd.Equals(newSubStart) || currentSubEnd.Equals(newSubEnd))))
				{
					conflict = BeamMemberConflictIssue.SubmembersLengthChanged;
					return true;
				}
			}

			return false;
		}
		#endregion
		#region Weld
		/// <summary>
		/// Reruns the weld search on a clone with everything found before removed, and keeps that
		/// clone as NewWeldFinder. Old welds without user-modified parts are dropped and replaced
		/// by whatever the new search finds. Modified welds are matched by end coordinates. An
		/// equal part count gives a copy of the new weld with the old dimensions and id; a
		/// different count records a conflict and leaves the old weld as it was.
		/// </summary>
		private void RecoverWeldFinder(IWeldFinder weldFinder, IRecognitionTools recognitionTools)
		{
			if (weldFinder.Welds.Count == 0)
				return;

			IWeldFinder newWeldFinder = weldFinder.CloneDirectType<IWeldFinder>();
			if (newWeldFinder == null)
				return;
			_weldFinder = newWeldFinder;
			newWeldFinder.FindWeldsCallBack(recognitionTools.Model, null, false, ApplicationSession.GetInstance().FileVersion < 2100.0, RecogntionPreRemoveAction.RemoveAll);

			HashSet<int> weldIdsRemove = new HashSet<int>();
			Dictionary<int, IWeld> weldsFound = new Dictionary<int, IWeld>();
			HashSet<int> newWeldsReplaced = new HashSet<int>();
			
			foreach (var oldWeld in weldFinder.Welds)
			{
				// Example: an unmodified weld 4 is removed, and the new weld at the same place
				// comes back later under FollowingId, so its id can change.
				if (!oldWeld.ContainsUserModifiedParts())
				{
					weldIdsRemove.Add(oldWeld.Id);
					continue;
				}

				var newWeldLocal = newWeldFinder.Welds.FirstOrDefault(weld => IsStartEndEqual(weld, oldWeld));
				if (newWeldLocal == null)
				{
					weldIdsRemove.Add(oldWeld.Id);
				}
				else if (newWeldLocal.WeldParts.Count == oldWeld.WeldParts.Count)
				{
					newWeldLocal.CopyDimensions(oldWeld);
					weldsFound.Add(oldWeld.Id, newWeldLocal.CloneDirectType<IWeld>());
					newWeldsReplaced.Add(newWeldLocal.Id);
				}
				else if (oldWeld.WeldParts.Count > newWeldLocal.WeldParts.Count)
				{
					// In a conflict the new weld is marked as used, so it is not added, and the
					// old weld stays unchanged in the finder.
					ConflictWelds.Add(new Tuple<List<IWeld>, WeldConflictIssue, List<IWeld>>(new List<IWeld>{oldWeld}, WeldConflictIssue.WeldPartsCountIncrease, new List<IWeld>{newWeldLocal}));
					newWeldsReplaced.Add(newWeldLocal.Id);
				}
				else if (oldWeld.WeldParts.Count < newWeldLocal.WeldParts.Count)
				{
					ConflictWelds.Add(new Tuple<List<IWeld>, WeldConflictIssue, List<IWeld>>(new List<IWeld>{oldWeld}, WeldConflictIssue.WeldPartsCountDecrease, new List<IWeld>{newWeldLocal}));
					newWeldsReplaced.Add(newWeldLocal.Id);
				}
			}

			// A removed weld that still matches takes the new weld's data and stays removed, and
			// that new weld is not added; a removed weld with no match leaves the removed list.
			var weldsDeleted = weldFinder.WeldsRemoved.ToArray();
			foreach (var oldWeld in weldsDeleted)
			{
				var newWeldLocal = newWeldFinder.Welds.FirstOrDefault(weld => IsStartEndEqual(weld, oldWeld));
				if (newWeldLocal != null)
				{
					oldWeld.Edit(newWeldLocal);
					newWeldsReplaced.Add(newWeldLocal.Id);
				}
				else
				{
					weldFinder.WeldsRemoved.Remove(oldWeld);
				}

			}
			
			// Evaluated lazily when the last loop runs, by which time newWeldsReplaced is
			// complete. The welds added there are the new finder's own objects, not copies.
			var newWeldsNotReplaced = newWeldFinder.Welds.Where(localWeld => !newWeldsReplaced.Contains(localWeld.Id));
			// Replacements go first, then removals by id, then additions, so found welds keep
			// their slot and fresh ids are handed out after the removals.
			foreach (var newWeld in weldsFound)
			{
				newWeld.Value.Id = newWeld.Key;
				newWeld.Value.UpdateTitle(recognitionTools.Model, recognitionTools.WeldFinder.WeldFinderSettings.WeldDefaultTitle);
				weldFinder.Welds.ReplaceEntityAt(weldFinder.Welds.IndexOf(newWeld.Key), newWeld.Value);
			}
			
			weldFinder.Welds.RemoveRange(weldIdsRemove.ToList());

			foreach (var newWeld in newWeldsNotReplaced)
			{
				newWeld.Id = weldFinder.Welds.FollowingId;
				newWeld.UpdateTitle(recognitionTools.Model, recognitionTools.WeldFinder.WeldFinderSettings.WeldDefaultTitle);
				weldFinder.Welds.Add(newWeld);
			}
		}
		
		private static bool IsStartEndEqual(IWeld weldLocal, IWeld oldWeld)
		{
			// True when the ends agree within 1e-10 in either direction, so a weld that is
			// reversed between searches still matches.
			return weldLocal.StartCoordinate.IsEqual(oldWeld.StartCoordinate, 1E-10) && weldLocal.EndCoordinate.IsEqual(oldWeld.EndCoordinate, 1E-10)
			    || weldLocal.StartCoordinate.IsEqual(oldWeld.EndCoordinate, 1E-10) && weldLocal.EndCoordinate.IsEqual(oldWeld.StartCoordinate, 1E-10);
		}
		#endregion
		#region Panel
		
		/// <summary>
		/// Searches sections on the current model with a cleared clone, kept as NewPanelFinder.
		/// Each new section is paired with an old one of the same type at the same coordinate, or
		/// with an equal user selection. An old section without user-defined items is replaced
		/// whole by the new one under its id; one with user items is merged panel by panel.
		/// Unpaired new sections are not added, and unpaired old ones are left as they were.
		/// </summary>
		private void RecoverPanelFinder(IStiffenedPanelFinder panelFinder, IRecognitionTools recognitionTools)
		{
			if (panelFinder.GetAllPlates().Count == 0)
				return;

			IStiffenedPanelFinder newPanelFinder = panelFinder.CloneDirectType<IStiffenedPanelFinder>();
			if (newPanelFinder == null)
				return;
			_newPanelFinder = newPanelFinder;
			
			newPanelFinder.Sections.Clear();
			newPanelFinder.FindAllSections(recognitionTools.Model,null, true);
			// Custom sections are analyzed after the standard search, and both work on the current
			// model.
			newPanelFinder.AnalyzeCustomSections(recognitionTools.Model,null);
			
			foreach (IPanelFinderSection newSection in newPanelFinder.Sections)
			{
				IPanelFinderSection oldSection = panelFinder.Sections.FirstOrDefault(section => 
					section.Type == newSection.Type && (section.Coordinate.IsEqual(newSection.Coordinate, 1e-10) ||
					                                    (section.IsUserSelection && newSection.IsUserSelection && section.Selection.ConditionEquals(newSection.Selection))));
				if (oldSection == null)
					continue;
				
				if (!oldSection.CheckIfUserDefinedItems())
				{
					newSection.Id = oldSection.Id;
					panelFinder.Sections.ReplaceAt(panelFinder.Sections.IndexOf(oldSection.Id), newSection);
				}
				else
					RecoverSection(oldSection, newSection, recognitionTools);
			}
		}
		
		/// <summary>
		/// Old panels are matched to new ones by vertices computed on the current model with the
		/// plate-edge angle setting. A matched panel is replaced by a copy of the new one that
		/// keeps the old id and section and takes over the old plates and stiffeners, which are
		/// then recovered against the new panel. Unmatched old panels are removed, and unclaimed
		/// new panels are added under fresh ids.
		/// </summary>
		private void RecoverSection(IPanelFinderSection oldSection, IPanelFinderSection newSection, IRecognitionTools recognitionTools)
		{
			HashSet<int> panelIdRemoved = new HashSet<int>();
			
			IPanelFinderPanel[] newPanels = newSection.Panels.ToArray();
			HashSet<IPanelFinderPanel> newNotUsedPanels = new HashSet<IPanelFinderPanel>(newPanels);
			IModel model = recognitionTools.Model;
			int angleTolerance = recognitionTools.StiffenedPanelFinder.PanelFinderSettings.MaximumPlateEdgeCurvationAngle;
			IPanelFinderPanel[] oldPanels = oldSection.Panels.ToArray();
			foreach (IPanelFinderPanel oldPanel in oldPanels)
			{
				// Element ids are translated before the vertices are computed, so the vertices
				// come from current elements; unknown ids are dropped.
				oldPanel.ElementsIds = GetElementIdsRecovered(oldPanel.ElementsIds);
				var oldVertices = oldPanel.GetVertices(model, angleTolerance);
				IPanelFinderPanel newPanel = PanelWithAllVertexSame(newPanels, oldVertices, model, angleTolerance);
				if (newPanel != null)
				{
					IPanelFinderPanel clonedNewPanel = newPanel.CloneDirectType<IPanelFinderPanel>();
					clonedNewPanel.Id = oldPanel.Id;
					clonedNewPanel.SetOwnerSection(oldSection);
					oldSection.Panels.ReplaceEntityAt(oldSection.Panels.IndexOf(oldPanel.Id), clonedNewPanel);
					newNotUsedPanels.Remove(newPanel);
					
					// The panel now in the section takes the old plates and stiffeners, so that they are
					// recovered there against the new panel's ones.
					clonedNewPanel.Plates.ClearEntities();
					clonedNewPanel.Plates.AddRange(oldPanel.Plates.ToArray());
					clonedNewPanel.PlatesRemoved.AddRange(oldPanel.PlatesRemoved);
					clonedNewPanel.Stiffeners.ClearEntities();
					clonedNewPanel.Stiffeners.AddRange(oldPanel.Stiffeners.ToArray());
					clonedNewPanel.StiffenersRemoved.AddRange(oldPanel.StiffenersRemoved);
					// The copy is passed as the panel to update, and the uncopied new panel as the
					// reference to match against.
					RecoverPanel(clonedNewPanel, newPanel, recognitionTools);
				}
				else
				{
					panelIdRemoved.Add(oldPanel.Id);
				}
			}
			
			// A removed panel that still has a counterpart claims it, so the user's removal is not
			// undone by adding that panel again.
			IPanelFinderPanel[] oldPanelsRemoved = oldSection.PanelsRemoved.ToArray();
			foreach (IPanelFinderPanel oldPanel in oldPanelsRemoved)
			{
				var oldVertices = oldPanel.GetVertices(model, angleTolerance);
				IPanelFinderPanel newPanel = PanelWithAllVertexSame(newPanels, oldVertices, model, angleTolerance);

				if (newPanel != null)
				{
					newNotUsedPanels.Remove(newPanel);
					continue;
				}
				
				oldSection.PanelsRemoved.Add(oldPanel);
			}
			
			
			// Removal by id comes before the additions, so FollowingId is read once the removed
			// panels are gone.
			oldSection.Panels.RemoveRange(panelIdRemoved.ToArray());
			
			foreach (IPanelFinderPanel newNotUsedPanel in newNotUsedPanels)
			{
				newNotUsedPanel.Id = oldSection.Panels.FollowingId;
				newNotUsedPanel.SetOwnerSection(oldSection);
				// Panels added here are the new section's own objects, now owned by the old
				// section.
				oldSection.Panels.Add(newNotUsedPanel);
			}
		}

		/// <summary>
		/// Unknown ids and ids mapped to null are dropped, so the result can be shorter than the
		/// input. Example: input [10, 99, 11], where 10 points at element 20, 99 is unknown and 11
		/// is null, gives [20].
		/// </summary>
		private List<int> GetElementIdsRecovered(IEnumerable<int> inputeElementIds)
		{
			return inputeElementIds.Where(elementId => ElementIdObjectMap.ContainsKey(elementId) && ElementIdObjectMap[elementId] != null)
				.Select(elementId => ElementIdObjectMap[elementId].Id).ToList();
		}
		
		/// <summary>
		/// Filters the same way as GetElementIdsRecovered, using the node map.
		/// </summary>
		private List<int> GetNodeIdsRecovered(IEnumerable<int> inputNodeIds)
		{
			return inputNodeIds.Where(id => NodeIdObjectMap.ContainsKey(id) && NodeIdObjectMap[id] != null)
				.Select(id => NodeIdObjectMap[id].Id).ToList();
		}
		
		/// <summary>
		/// Plates are recovered before stiffeners because the stiffener step ends by recomputing
		/// stiffener-plate relations from the panel's plates.
		/// </summary>
		private void RecoverPanel(IPanelFinderPanel oldPanel, IPanelFinderPanel newPanel, IRecognitionTools recognitionTools)
		{
			RecoverPanelPlates(oldPanel, newPanel, recognitionTools);
			RecoverPanelStiffeners(oldPanel, newPanel, recognitionTools);
		}
		
		/// <summary>
		/// Follows the RecoverSection scheme one level down: a new plate matches when each of its
		/// vertices lies within 1e-10 of an old vertex. A user-defined plate keeps its dimensions
		/// on the matched copy, and every kept or added plate gets its centre coordinate added to
		/// its title.
		/// </summary>
		private void RecoverPanelPlates(IPanelFinderPanel oldPanel, IPanelFinderPanel newPanel, IRecognitionTools recognitionTools)
		{
			HashSet<int> panelIdRemoved = new HashSet<int>();
			IPanelFinderPlate[] newPlates = newPanel.Plates.ToArray();
			HashSet<IPanelFinderPlate> newNotUsedPanels = new HashSet<IPanelFinderPlate>(newPlates);
			IPanelFinderPlate[] oldPlates = oldPanel.Plates.ToArray();
			foreach (IPanelFinderPlate oldPlate in oldPlates)
			{
				oldPlate.ElementsIds = GetElementIdsRecovered(oldPlate.ElementsIds);
				var oldVertices = oldPlate.GetVertices();
				IPanelFinderPlate newPlate = PlateWithAllVertexSame(newPlates, oldVertices);
				if (newPlate != null)
				{
					IPanelFinderPlate clonedEntity = newPlate.CloneDirectType<IPanelFinderPlate>();
					if (oldPlate.IsUserDefined)
						clonedEntity.CopyDimensionsFrom(oldPlate);
					clonedEntity.Id = oldPlate.Id;
					clonedEntity.OwnerPanel = oldPanel;
					clonedEntity.AddCenterCoordinateToTitle(recognitionTools.Model);
					oldPanel.Plates.ReplaceEntityAt(oldPanel.Plates.IndexOf(oldPlate.Id), clonedEntity);
					newNotUsedPanels.Remove(newPlate);
				}
				else
				{
					panelIdRemoved.Add(oldPlate.Id);
				}
			}
			
			var oldPlatesRemoved = oldPanel.PlatesRemoved.ToArray();
			foreach (IPanelFinderPlate oldPlate in oldPlatesRemoved)
			{
				oldPlate.ElementsIds = GetElementIdsRecovered(oldPlate.ElementsIds);
				var oldVertices = oldPlate.GetVertices();
				IPanelFinderPlate newPlate = PlateWithAllVertexSame(newPanel.Plates.ToArray(), oldVertices);
				
				if (newPlate != null)
				{
					newNotUsedPanels.Remove(newPlate);
					continue;
				}
				
				oldPanel.PlatesRemoved.Add(oldPlate);
			}
			
			oldPanel.Plates.RemoveRange(panelIdRemoved.ToArray());
			
			foreach (IPanelFinderPlate newNotUsedPanel in newNotUsedPanels)
			{
				newNotUsedPanel.Id = oldPanel.Plates.FollowingId;
				newNotUsedPanel.OwnerPanel = oldPanel;
				newNotUsedPanel.AddCenterCoordinateToTitle(recognitionTools.Model);
				oldPanel.Plates.Add(newNotUsedPanel);
			}
		}

		
		/// <summary>
		/// Stiffeners match when their end locations are equal in either direction, and
		/// user-defined ones keep their dimensions. After the lists are merged, related plates,
		/// girders and the stiffener Lg values are recomputed on the current model.
		/// </summary>
		private void RecoverPanelStiffeners(IPanelFinderPanel oldPanel, IPanelFinderPanel newPanel, IRecognitionTools recognitionTools)
		{
			HashSet<int> panelIdRemoved = new HashSet<int>();
			IPanelFinderStiffener[] newStiffeners = newPanel.Stiffeners.ToArray();
			HashSet<IPanelFinderStiffener> newNotUsedStiffeners = new HashSet<IPanelFinderStiffener>(newStiffeners);
			IPanelFinderStiffener[] oldStiffeners = oldPanel.Stiffeners.ToArray();
			foreach (IPanelFinderStiffener oldStiffener in oldStiffeners)
			{
				oldStiffener.SetElements(GetElementIdsRecovered(oldStiffener.ElementsIds));
				IPanelFinderStiffener newStiffener = GetStiffenerBylocation(newStiffeners, oldStiffener.StartLocation, oldStiffener.EndLocation);
				
				if (newStiffener != null)
				{
					IPanelFinderStiffener clonedEntity = newStiffener.CloneDirectType<IPanelFinderStiffener>();
					if (oldStiffener.IsUserDefined) clonedEntity.CopyDimensionsFrom(oldStiffener);
					clonedEntity.Id = oldStiffener.Id;
					clonedEntity.OwnerPanel = oldPanel;
					oldPanel.Stiffeners.ReplaceEntityAt(oldPanel.Stiffeners.IndexOf(oldStiffener.Id), clonedEntity);
					newNotUsedStiffeners.Remove(newStiffener);
				}
				else
				{
					panelIdRemoved.Add(oldStiffener.Id);
				}
			}
			
			IPanelFinderStiffener[] oldStiffenersRemoved = oldPanel.StiffenersRemoved.ToArray();
			foreach (IPanelFinderStiffener oldStiffener in oldStiffenersRemoved)
			{
				oldStiffener.SetElements(GetElementIdsRecovered(oldStiffener.ElementsIds));
				IPanelFinderStiffener newStiffener = GetStiffenerBylocation(newStiffeners, oldStiffener.StartLocation, oldStiffener.EndLocation);
				if (newStiffener != null)
				{
					newNotUsedStiffeners.Remove(newStiffener);
				}
				else
				{
					oldPanel.StiffenersRemoved.Add(oldStiffener);
				}
			}
			
			oldPanel.Stiffeners.RemoveRange(panelIdRemoved.ToArray());
			
			foreach (IPanelFinderStiffener newNotUsedStiffener in newNotUsedStiffeners)
			{
				newNotUsedStiffener.Id = oldPanel.Stiffeners.FollowingId;
				newNotUsedStiffener.OwnerPanel = oldPanel;
				oldPanel.Stiffeners.Add(newNotUsedStiffener);
			}
			
			// These run last so the relations are computed from the final plates and stiffeners.
			oldPanel.FindRelatedStiffenersPlates(recognitionTools.Model, recognitionTools.StiffenedPanelFinder.PanelFinderSettings.MaximumStiffenerStraightnessAngle);
			oldPanel.FindRelatedGirdersToStiffeners(recognitionTools.Model);
			oldPanel.CalculateLgForStiffenres(recognitionTools.Model);
		}
		
		/// <summary>
		/// The test checks only that new vertices lie among the old ones, so a plate whose vertices
		/// are a subset of the old ones matches. Example: new vertices A, B, C against old A, B, C,
		/// D match, and the first such plate in order is returned.
		/// </summary>
		private IPanelFinderPlate PlateWithAllVertexSame(IEnumerable<IPanelFinderPlate> panels, List<ILocation> verticesOld)
		{
			var res = panels.FirstOrDefault(p => p.GetVertices().All(v => verticesOld.FirstOrDefault(vertex => vertex.Xyz.IsEqual(v.Xyz, 1e-10)) != null));
			return res;
		}
		
		/// <summary>
		/// Applies the same subset test as PlateWithAllVertexSame, with vertices computed on the
		/// model.
		/// </summary>
		private IPanelFinderPanel PanelWithAllVertexSame(IEnumerable<IPanelFinderPanel> panels, List<ILocation> verticesOld, IModel model, double angleTolerance)
		{
			var res = panels.FirstOrDefault(p => p.GetVertices(model, angleTolerance).All(v => verticesOld.FirstOrDefault(vertex => vertex.Xyz.IsEqual(v.Xyz, 1e-10)) != null));
			return res;
		}

		/// <summary>
		/// Uses Location equality, with no tolerance applied here.
		/// </summary>
		private IPanelFinderStiffener GetStiffenerBylocation(IEnumerable<IPanelFinderStiffener> stiffeners,
			ILocation startLocation, ILocation endLocation)
		{
			IPanelFinderStiffener foundStiffener = stiffeners
				.FirstOrDefault(p => (p.StartLocation.Equals(startLocation) || p.StartLocation.Equals(endLocation)) && (p.EndLocation.Equals(startLocation) || p.EndLocation.Equals(endLocation)));
			return foundStiffener;
		}
		#endregion

		/// <summary>
		/// Empties the maps, the panel, weld and beam member conflict lists and the changed-joint
		/// set, and drops the references to the new member, panel and weld finders.
		/// </summary>
		public void Dispose()
		{
			MaterialIdObjectMap?.Clear();
			PropertyIdObjectMap?.Clear();
			NodeIdObjectMap?.Clear();
			NodeIdObjectMapXyz?.Clear();
			ElementIdObjectMap?.Clear();
			ElementIdObjectMapCenter?.Clear();
			ElementsInNodesObjectMap?.Clear();
			ConflictPlates?.Clear();
			ConflictWelds?.Clear();
			BeamMemberConflicts?.Clear();
			_changedJoints?.Clear();

			_newFinder = null;
			_newPanelFinder = null;
			_weldFinder = null;
		}
		#endregion
	}
}
