/*
 * Defines a titled, numbered group of mesh entities whose membership lives in a selection rule,
 * built either from a given rule or from a mesh type plus optional entity ids. The constructors,
 * SetSelection and Edit all store the result of calling Clone on the incoming rule rather than the
 * rule object itself. Type, Items and the conditions are read from that rule on each access. The
 * component can summarise itself as a two-column table. It refreshes, saves and loads by
 * delegating to the rule, and it disposes the rule together with itself.
 */
using System;
using Common;
using ModelInterface;
using SharedResources.Message;
using SharedResources.Properties;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.FEM;
using DALTEDOR.FEMInterface.Enums;
using DALTEDOR.Collections.Collections;
using System.Globalization;
using System.Collections.ObjectModel;
using System.IO;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using DALTEDOR.Model.Selection;
using ModelInterface.Component;
using System.Collections.Generic;
using System.Linq;
using Entity.Settings;
using AppName = ModelInterface.AppName;

namespace DALTEDOR.Model.Entity
{
    public class Component : EntityIdTitle, IComponent, ISaveModelItem
    {
        public ISelectionRule Selection { get; private set; }

        public override EntityType EntityType => EntityType.Components;

        public override string EntityTypeDescription => Resources.Component;

        /// <summary>
        /// Type and Items are not cached; each access asks the selection again, so they follow any
        /// change to its rule.
        /// </summary>
        public MeshType Type => this.Selection.Type;

        public int[] Items => this.Selection.GetEntitiesIDs(this.Selection.Type);

        public int[] GetItemsByType(MeshType type)
        {
            return this.Selection.GetEntitiesIDs(type);
        }

        public string TypeToString => Type == MeshType.Element ? Resources.Selection_TypeElements : Resources.Selection_TypeNodes;

        public Component(IModel model, string title, int id, ISelectionRule selection, string description = "") :
            base(id)
        {
            _model = model;
            Title = title;
            Description = description;
            Selection = selection.Clone();
        }

        /// <summary>
        /// Copy constructor used by Clone: keeps the source's id, title and description and takes a
        /// clone of its selection.
        /// </summary>
        public Component(IComponent component, IModel model) :
            base(component.Id)
        {
            _model = model;
            Title = component.Title;
            Description = component.Description;
            Selection = component.Selection.Clone();
        }

        /// <summary>
        /// Private, so it is reached only through Create. It builds a new SelectionRule for the
        /// given mesh type and adds ids only when an array is passed; a null array adds nothing.
        /// </summary>
        Component(IModel model, IRecognitionTools recognitionTools, string title, int id, MeshType type, int[] entities = null, string desription = "") :
            base(id)
        {
            _model = model;
            Title = title;
            Description = desription;

            Selection = new SelectionRule(model, recognitionTools, type);
            if (entities != null)
                Selection.AddEntities(entities);
        }

        public void AddGroup(IEntityIdTitle groupId)
        {
            Selection.AddGroup(groupId);
        }

        public static Component Create(IModel model, IRecognitionTools recognitionTools, string title, int id, MeshType type, int[] entities = null, string desription = "")
        {
            return new Component(model, recognitionTools, title, id, type, entities, desription);
        }

        public void SetSelection(ISelectionRule ruleSelection)
        {
            Selection = ruleSelection.Clone();
        }

        public override void Edit(IEntityId newEntity)
        {
            base.Edit(newEntity);

            // A replacement that is not an IComponent still updates the base fields, but the
            // selection stays as it was.
            if (!(newEntity is IComponent component))
                return;

            Selection = component.Selection.Clone();
        }

        /// <summary>
        /// Rows are added in a fixed order: the count always, then mass and centre of gravity only
        /// for element selections outside Genie, then three coordinate ranges only when
        /// insertMinMax is set and a length format exists. Any exception is logged, shown to the
        /// user and turns the result into null, so callers must handle a null table.
        /// </summary>
        public CustomDataTable GetDescriptionTable(bool insertMinMax, string massUnit = null, string lengthUnit = null)
        {
            try
            {
                int[] selectionIds = Items;

                CustomDataTable ret = new CustomDataTable(new[] { Resources.Prop, Resources.Report_Value }, ResultColumnType.Text);

                int rowNum = ret.AddRow();
                ret.SetCellValue(rowNum, 0, Resources.Report_Count);
                ret.SetCellValue(rowNum, 1, selectionIds.Length);

                if (Type == MeshType.Element)
                {
                    if (Context.Get().AppType != AppName.Genie)
                    {
                        MassCog prop = Context.Get().FemApplication().CalculateMassAndCog(selectionIds);

                        // Without a configured mass format the mass falls back to
                        // invariant-culture text, so 1234.5 prints as 1234.5 whatever the user's
                        // locale.
                        NumberStringConverter numConv = CategorySettings.NumberFormats[(int)ResultGroup.Mass];
                        rowNum = ret.AddRow();
                        // Units are appended straight after the label text; a null unit adds
                        // nothing, because string concatenation treats null as empty.
                        ret.SetCellValue(rowNum, 0, Resources.Report_Mass + massUnit);
                        ret.SetCellValue(rowNum, 1, (numConv == null) ? prop.TotalMass.ToString(CultureInfo.InvariantCulture) : numConv.Convert(prop.TotalMass));

                        NumberStringConverter numConvLength = CategorySettings.NumberFormats[(int)ResultGroup.Length];
                        rowNum = ret.AddRow();
                        ret.SetCellValue(rowNum, 0, Resources.Report_GravityCenter + lengthUnit);
                        ret.SetCellValue(rowNum, 1, (numConvLength == null) ? GetCogFormatted(prop.Cog) : GetCogFormatted(numConvLength, prop.Cog));
                    }
                }

                if (insertMinMax)
                {
                    // The bounding ranges are taken over the selection's node items, whichever
                    // mesh type the component holds.
                    int[] items = Selection.Items(MeshType.Node);
                    Selection.Model.GetSelectionMinMax(items, out double[] minV, out double[] maxV);

                    NumberStringConverter userFormat = CategorySettings.NumberFormats[(int)ResultGroup.Length];
                    // Unlike mass and centre of gravity, there is no unformatted fallback here:
                    // without a length format the coordinate rows are left out entirely.
                    if (userFormat != null)
                    {
                        string[] coord =
                        {
                            "X [" + Resources.PF_Min + ";" + Resources.Plot_Max + "]" + lengthUnit,
                            "Y [" + Resources.PF_Min + ";" + Resources.Plot_Max + "]" + lengthUnit,
                            "Z [" + Resources.PF_Min + ";" + Resources.Plot_Max + "]" + lengthUnit
                        };

                        // Indexes 0, 1 and 2 of the min and max arrays are X, Y and Z; with X from
                        // 0 to 5 the cell reads [0; 5], each number passed through the length
                        // format.
                        string[] minMaxVals =
                        {
                            "[" + userFormat.Convert(minV[0]) + "; " + userFormat.Convert(maxV[0]) + "]",
                            "[" + userFormat.Convert(minV[1]) + "; " + userFormat.Convert(maxV[1]) + "]",
                            "[" + userFormat.Convert(minV[2]) + "; " + userFormat.Convert(maxV[2]) + "]"
                        };

                        for (int i = 0; i < coord.Length; i++)
                        {
                            rowNum = ret.AddRow();
                            ret.SetCellValue(rowNum, 0, coord[i]);
                            ret.SetCellValue(rowNum, 1, minMaxVals[i]);
                        }
                    }
                }

                return ret;
            }
            catch(Exception ex)
            {
                Logger.Log(ex);
                Msg.Errors(ex.Message);
                return null;
            }
        }
      
      

        private string GetCogFormatted(NumberStringConverter numConverter, Vector cog)
        {
            return string.Format(Resources.FormattedCog, numConverter.Convert(cog.X), numConverter.Convert(cog.Y), numConverter.Convert(cog.Z));
        }

        /// <summary>
        /// Formats the three coordinates with string.Format's default number formatting for the
        /// current culture; used when no length format is set.
        /// </summary>
        protected static string GetCogFormatted(Vector cog)
        {
            return string.Format(Resources.FormattedCog, cog.X, cog.Y, cog.Z);
        }

        /// <summary>
        /// Returns false when the selection's own Update reports false or throws; the exception is
        /// logged and not rethrown, so callers only see the flag.
        /// </summary>
        public bool Update()
        {
            try
            {
                if (!Selection.Update()) 
                    return false;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return false;
            }

            return true;
        }

        public ObservableCollection<ICondition> GetConditions()
        {
            return Selection.Conditions;
        }

        public override IEntityId Clone()
        {
            return new Component(this, _model);
        }

        /// <summary>
        /// Reads only the selection's data from the stream and returns true once that call
        /// completes without throwing.
        /// </summary>
        public bool LoadData(BinaryReader bReader, IModel model)
        {
            ((ISaveModelItem)Selection).LoadData(bReader, model);
            return true;
        }

        public bool Save(BinaryWriter binaryWriter)
        {
            ((ISaveBase)Selection).Save(binaryWriter);
            return true;
        }
      
        protected override void Dispose(bool disposing)
        {
            // Selection is disposed and cleared only on the first explicit Dispose; a call with
            // disposing false leaves it alone, while the base class is notified on every call.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    Selection.Dispose();
                    Selection = null;
                }
            }

            _disposedValue = true;
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Returns the element ids of the component's own selection as a list.
        /// </summary>
        public List<int> GetElementsIdsFromModel(IModel model) => GetItemsByType(MeshType.Element).ToList();

        private readonly IModel _model;
        private bool _disposedValue;
    }
}
