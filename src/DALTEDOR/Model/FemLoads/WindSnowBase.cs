/*
 * Builds a wind or snow pressure load on a set of selected finite elements and sends it to
 * whichever FEM applications the context provides: Femap, ANSYS or NX. CreateLoad first makes the
 * load id agree with those applications. It then refreshes the drag coefficients when they come
 * from the model and splits the selection into beam elements and plate or solid elements. Beams
 * get one force vector per element, built from pressure, projected section sides, drag
 * coefficients and the sine of the beam-to-load angle. Plates and solids get pressure on free
 * faces that face the load. AppliedElementIds is cleared and refilled on each CreateLoad call, and
 * the ANSYS analysis id and steps are stored in a count-prefixed binary block.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Geometry;
using Entity;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.FemapAPI;
using DALTEDOR.Model.Enums;
using DALTEDOR.Model.Selection;
using DALTEDOR.FEM;
using SharedResources.Message;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using ModelInterface.View;
using ModelInterface.Elements;
using ModelInterface.Coefficient;
using ModelInterface.Node;
using ModelInterface.Fem_Load;
using NxAPI;

namespace DALTEDOR.Model.FemLoads
{
    /// <summary>
    /// Класс предназначен для сущности нагрузки в виде ветрового или снегового напора.
    /// </summary>
    public class WindSnowBase : ComplexFemLoad
    {
        /// <summary>
        /// Идентификаторы элементов, к которым приложена нагрузка (для последующего удаления)
        /// </summary>
        public HashSet<int> AppliedElementIds { get; set; } = new HashSet<int>();

        /// <summary>
        /// Для ANSYS
        /// Id рассчётного этапа
        /// </summary>
        public int AnsysAnalysisId { get; set; } = -1;

        /// <summary>
        /// Для ANSYS
        /// Это набор шагов последовательности kstep в расчетной схеме, которые являются
        /// активными для этой нагрузки
        /// </summary>
        public HashSet<int> AnsysSteps { get; set; }

        /// <summary>
        /// Источник коэффициента Cd
        /// </summary>
        public CoefficientSource CoefficientSource { get; set; }
        
        /// <summary>
        /// Коэффициенты элемента
        /// </summary>
        public List<ElementCoefficient> DragCoefficientsY { get; set; } = new List<ElementCoefficient>();
        /// <summary>
        /// Коэффициенты элемента
        /// </summary>
        public List<ElementCoefficient> DragCoefficientsZ { get; set; } = new List<ElementCoefficient>();

        /// <summary>
        /// Энум содержат типы для прикладываемых сил на элементы
        /// </summary>
        public WindLoadElementsTypeNx ElementsTypeNx { get; set; } = WindLoadElementsTypeNx.All;

        /// <summary>
        /// Base pressure value returned by GetPressureOnElement. CreatePressureOnPlatesSolids
        /// overwrites it with each face element's pressure, so after that method runs it holds the
        /// value of the last face element processed.
        /// </summary>
        public double Pressure
        {
            get;
            protected set;
        }
        /// <summary>
        /// CreateLoad compares this type with PersonalLoad to decide whether Femap receives the
        /// load direction or null.
        /// </summary>
        public override DaltedorFemLoadType Type => DaltedorFemLoadType.WindSnowBase;

        /// <summary>
        /// The selection rule is limited to elements. Under NX, the pressure type stored in NX for
        /// this id replaces the default All. A negative result from NX leaves All in place.
        /// </summary>
        protected WindSnowBase(IModel model, IRecognitionTools recognitionTools, int id, string title, string description = "")
            : base(model, id, title, description)
        {
            Selection = new SelectionRule(model, recognitionTools, MeshType.Element);
            
            if (Context.Get().FemApplication() is NxApplication nxApplication)
            {
                var pressureType = nxApplication.GetPressureLoadType(id);

                if (pressureType > -1)
                {
                    ElementsTypeNx = (WindLoadElementsTypeNx)pressureType;
                }
            }
        }
        
        /// <summary>
        /// By default every element gets the same Pressure. Derived classes can override this to
        /// vary pressure per element. Both the beam force path and the plate/solid path call it.
        /// </summary>
        protected virtual double GetPressureOnElement(IElement element)
        {
            return Pressure;
        }

        /// <summary>
        /// Проверить есть ли активные Cd проекта и CdПрименённые.
        /// Даже если они одинакового размера, то может отличаться наличие конкретных элементов
        /// (пример: элементы скрыли через фильтр - появились новые для Cd). Соответственно есть выход
        /// за пределы массива и дальнейший неконтролируемый крах.
        /// </summary>
        /// <returns></returns>
        public bool IsDragCoefficientUpToDate()
        {
            // If either stored list is empty, no comparison is made and the method reports the
            // coefficients as up to date.
            if (DragCoefficientsY.Any() && DragCoefficientsZ.Any())
            {
                var coDictY = ElementCoefficient.GetElementToCoefficientMap(Model, ElementCoefficientType.CwYWind);
                var coDictZ = ElementCoefficient.GetElementToCoefficientMap(Model, ElementCoefficientType.CwZWind);

                // The model's coefficients are taken in model order, and the loops below compare
                // them with the stored lists by index, so a reordering is treated like a change
                // unless IsSame says otherwise.
                var activeCoefsY = Model.ElementsCoefficients.Where(x => x.Type == ElementCoefficientType.CwYWind)
                    .ToList();
                var activeCoefsZ = Model.ElementsCoefficients.Where(x => x.Type == ElementCoefficientType.CwZWind).ToList();
                
                // The count check comes first, so a length mismatch returns false before the index
                // loop can read past either list.
                if (activeCoefsY.Count == DragCoefficientsY.Count)
                {
                    //Проверяем эквивалентность

                    for (int i = 0; i < DragCoefficientsY.Count; i++)
                    {
                        if (!activeCoefsY[i].IsSame(DragCoefficientsY[i]))
                            return false;
                    }
                }
                else
                {
                    return false;
                }

                if (activeCoefsZ.Count == DragCoefficientsZ.Count)
                {
                    //Проверяем эквивалентность

                    for (int i = 0; i < DragCoefficientsZ.Count; i++)
                    {
                        if (!activeCoefsZ[i].IsSame(DragCoefficientsZ[i]))
                            return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when every element the load was last applied to is still in the selection.
        /// An empty AppliedElementIds also gives true, because All over no items is true.
        /// </summary>
        public bool IsAllAppliedIdsContainsInSelection()
        {
            var selectedIds = new HashSet<int>(Selection.Items());

            return AppliedElementIds.All(selectedIds.Contains);
        }

        /// <summary>
        /// The result is written into force instead of being returned. X is always 0, Y comes from
        /// the section height side and Z from the width side. On an exception the error is logged
        /// and shown, and force is left as it was.
        /// </summary>
        private void CalculateBeamForces(IShapeElement element, ref Vector force, 
            Dictionary<int, ElementCoefficient> elementsCoefMapCdY,Dictionary<int, ElementCoefficient> elementsCoefMapCdZ)
        {
            try
            {
                //Определяем главную ось элемента
                var beamAxis = new Vector(element.GetXAxis(), false);

                //Определяем угол между главной осью элемента и направлением нагрузки
                var angle = Vector.AngleBetweenVectors(Direction, beamAxis);

                //Определяем синус этого угла - получаем проекцию площади элемента на плоскость, перпендикулярную нагрузке
                var sin = Math.Round(Math.Sin(angle), 10);

                // An element with no coefficient in the map uses a drag coefficient of 1.0 in that
                // axis.
                var dragCoefficientY = elementsCoefMapCdY.ContainsKey(element.Id) ? elementsCoefMapCdY[element.Id].Value : 1.0;
                var dragCoefficientZ = elementsCoefMapCdZ.ContainsKey(element.Id) ? elementsCoefMapCdZ[element.Id].Value : 1.0;

                var pressure = GetPressureOnElement(element);

                var x = 0.0;
                // Example: pressure 2, YAxisSide 0.3, height cos 1, CdY 1.2 and sin 1 give y = 2 *
                // 0.3 * 1.2 * 1 = 0.72.
                var y = pressure * GetProjectedBeamHeight(element) * dragCoefficientY * sin;
                var z = pressure * GetProjectedBeamWidth(element) * dragCoefficientZ * sin;
                force.X = x;
                force.Y = y;
                force.Z = z;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                Msg.Errors(ex.Message, false);
            }
        }

        /// <summary>
        /// With no orientation axis, the cross product of Direction and the beam axis is
        /// perpendicular to Direction. The angle is then π/2, cos rounds to 0, and the width side
        /// adds no force.
        /// </summary>
        private double GetProjectedBeamWidth(IShapeElement element)
        {
            var beamAxis = new Vector(element.GetXAxis(), false);

            //Если определена, система координат элемента, то Z - её ось,
            //иначе z - перпендикуляр к направлению нагрузки и оси балки
            var zAxis = element.HasOrietantionAxis ? new Vector(element.ZAxis, false) : Vector.VectorProduct(Direction, beamAxis);
            var angle = Vector.AngleBetweenVectors(Direction, zAxis); //0 || PHI
            var cos = Math.Round(Math.Cos(angle), 10); //1 || 0
            // An element without a property counts as having a zero side, which gives zero force
            // in that component.
            return MultiplyOnCos(element.Property?.ZAxisSide ?? 0.0, cos);
        }

        /// <summary>
        /// Hook for how a section side is scaled by the cosine. The default is a signed product, so
        /// a negative cosine gives a negative projected side.
        /// </summary>
        protected virtual double MultiplyOnCos(double value, double cos)
        {
            return value * cos;
        }

        /// <summary>
        /// With no orientation axis, the angle is taken as 0, cos is 1, and the full YAxisSide is
        /// used. With an axis, the side is scaled by the cosine of the angle between Direction and
        /// the element Y axis.
        /// </summary>
        private double GetProjectedBeamHeight(IShapeElement element)
        {
            var angle = element.HasOrietantionAxis ? Vector.AngleBetweenVectors(Direction, new Vector(element.YAxis, false)) : 0;
            var cos = Math.Round(Math.Cos(angle), 10);
            return MultiplyOnCos(element.Property?.YAxisSide ?? 0.0, cos);
        }

        /// <summary>
        /// Returns the element ids and a flat force array, three values per element. The forces of
        /// element i sit at positions 3i, 3i+1 and 3i+2.
        /// </summary>
        private DistributeLoadSetData CreatePressureOnBeams(List<int> beams)
        {
            // This vector holds only the current element's force. Each CalculateBeamForces call
            // overwrites X, Y and Z, so nothing accumulates across elements.
            Vector totalBeamForce = new Vector();
            List<double> forces = new List<double>();
            //Обработка каждого элемента
            var shapeElements = beams.Select(id => Model.Elements.GetById(id) as IShapeElement).Where(elem => elem != null).ToArray();
            //Чтобы не гонять словарь то вниз, то вверх
            var elementsCoefMapCdY = ElementCoefficient.GetElementToCoefficientToMap(DragCoefficientsY.ToArray());
            // Both maps are built once from the stored coefficient lists and shared by every
            // element's force calculation.
            var elementsCoefMapCdZ = ElementCoefficient.GetElementToCoefficientToMap(DragCoefficientsZ.ToArray());
            foreach (var element in shapeElements)
            {
                CalculateBeamForces(element, ref totalBeamForce, elementsCoefMapCdY, elementsCoefMapCdZ);

                // For N3Ddec and C3DD the force stays in global components. For Femap it is
                // rotated into the element's coordinate system first.
                switch (Context.Get().AppType)
                {
                    case AppName.N3Ddec:
                    case AppName.C3DD:
                        forces.Add(totalBeamForce.X);
                        forces.Add(totalBeamForce.Y);
                        forces.Add(totalBeamForce.Z);
                        break;
                    case AppName.Femap:
                        var csys = element.GetCsys();
                        var forceInCsys = VectorRotation.TranformForcesTo(csys, totalBeamForce.Xyz);
                        forces.Add(forceInCsys[0]);
                        forces.Add(forceInCsys[1]);
                        forces.Add(forceInCsys[2]);
                        break;
                }

                AppliedElementIds.Add(element.Id);
            }

            // Reassigning the parameter replaces only the local list. The caller's list is not
            // changed.
            beams = shapeElements.Select(e => e.Id).ToList();

            var result = new DistributeLoadSetData
            {
                Id = Id,
                Title = Title,
                ElementIDs = beams.ToArray(),
                Forces = forces.ToArray()
            };

            return result;
        }

        /// <summary>
        /// The default returns a three-element array of zeros. Derived classes may override it.
        /// </summary>
        protected virtual double[] GetComponentLength(IShapeElement elem)
        {
            return new double[3];
        }


        /// <summary>
        /// Returns false when the selection gives no usable elements or when any exception is
        /// thrown. Otherwise it sends the data to every application present, plots the load, runs
        /// the base CreateLoad and returns true.
        /// </summary>
        public override bool CreateLoad(bool bringToTop = true)
        {
            try
            {
                var femapApp = Context.Get().FemApp<FemapApplication>();

                var ansysApp = DALTEDOR.FEM.Context.Get().FemApp<AnsysAPI.AnsysApplication>();

                #region Проверяем наличие ID И нагрузки в приложениях

                // A positive Id means the load was created before. Femap's old load set is deleted
                // so it can be written again. ANSYS keeps the id only if the tree node exists and
                // the analysis still lists the load; otherwise a new pressure load is created and
                // its id is stored.
                if (Id > 0)
                {
                    //Удаляем только в femap
                    femapApp?.DeleteFemLoad(Id);

                    if (ansysApp != null)
                    {
                        if (!ansysApp.IsTreeNodeExist(Id))
                        {
                            //Создаем заново so that load id always up to date
                            Id = ansysApp.CreatePressureLoad(AnsysAnalysisId, Title);
                        }
                        else
                        {
                            HashSet<int> setIds = new HashSet<int>(ansysApp.GetLoads(AnsysAnalysisId).Select(d => d.Id));
                            //Проверяем наличие нагрузки
                            if (!setIds.Contains(Id))
                            {
                                bool result = ansysApp.DeleteFemLoad(this);
                                //Создаем заново so that load id always up to date
                                Id = ansysApp.CreatePressureLoad(AnsysAnalysisId, Title);
                            }
                        }
                    }
                }
                else
                {
                    //Создаем нагрузку
                    if (ansysApp != null)
                    {
                        // Without ANSYS, a non-positive Id is left unchanged.
                        Id = ansysApp.CreatePressureLoad(AnsysAnalysisId, Title);
                    }
                }

                #endregion

                #region Приводим избранные S-C-Cd-for и lists of elements in consistent state

                // Cleared here and refilled by CreatePressureOnBeams and
                // CreatePressureOnPlatesSolids, so it reflects only this run.
                AppliedElementIds.Clear();

                // With the Model source, the stored lists are replaced by the model's current Y
                // and Z wind coefficients in model order, the same order IsDragCoefficientUpToDate
                // checks against. With any other source, the stored lists are kept.
                if (CoefficientSource == CoefficientSource.Model)
                {
                    DragCoefficientsY.Clear();
                    DragCoefficientsZ.Clear();
                    
                    DragCoefficientsY = Model.ElementsCoefficients.Where(x => x.Type == ElementCoefficientType.CwYWind).ToList();
                    DragCoefficientsZ = Model.ElementsCoefficients.Where(x => x.Type == ElementCoefficientType.CwZWind).ToList();

                }
                var beams = new List<int>();
                var platesolid = new List<int>();

                // An element that is an IShapeElement and also has plane or volume topology is
                // added to both lists.
                SplitElements(beams, platesolid);

                // Returning here comes after the Femap load was deleted and AppliedElementIds was
                // cleared, so nothing new is applied.
                if (beams.Count == 0 & platesolid.Count == 0)
                {
                    return false;
                }

                // Clears the earlier ANSYS pressure data for this id before new data is put.
                ansysApp?.RemovePressureLoadData(Id);

                #endregion

                #region Приложение к элементам с определёнными FEM

                if (beams.Count > 0)
                {
                    //Обработка совокупности стержней
                    var data = CreatePressureOnBeams(beams);

                    // NX gets beam forces only when the NX element type is Beam. In every other
                    // case the data goes to Femap and ANSYS, and each call is skipped when that
                    // application is absent.
                    if (Context.Get().FemApplication() is NxApplication nxA && ElementsTypeNx == WindLoadElementsTypeNx.Beam)
                    {
                        var centers = new List<double[]>();
                        //Расчет центра нагрузки для отрисовки в 3D
                        for (var i = 0; i < data.ElementIDs.Length; i++)
                        {
                            var elemId = data.ElementIDs[i];
                            var element = Model.Elements.GetById(elemId);

                            if (element is IShapeElement shape)
                            {
                                // Every id in data comes from an IShapeElement, so each element
                                // adds exactly one centre, in the same order as ElementIDs.
                                var nodes = shape.GetCornerNodes();
                                double cx = 0;
                                double cy = 0;
                                double cz = 0;

                                foreach (var node in nodes)
                                {
                                    cx += node.X;
                                    cy += node.Y;
                                    cz += node.Z;
                                }
                                cx /= nodes.Length;
                                cy /= nodes.Length;
                                cz /= nodes.Length;

                                double[] elemCenter = new[] { cx, cy, cz };

                                // Identical centres would draw their load markers on top of each
                                // other, so a repeated centre is moved halfway toward the first
                                // corner node. Each pass starts from the last moved point, so a
                                // second collision moves it further toward that node.
                                while (centers.FirstOrDefault(x => x[0] == elemCenter[0] && x[1] == elemCenter[1] && x[2] == elemCenter[2]) != null)
                                {
                                    elemCenter[0] = (nodes[0].X + elemCenter[0]) / 2.0;
                                    elemCenter[1] = (nodes[0].Y + elemCenter[1]) / 2.0;
                                    elemCenter[2] = (nodes[0].Z + elemCenter[2]) / 2.0;
                                }

                                centers.Add(elemCenter);
                            }
                        }

                        // The centres are used only to place the load markers in the 3D view.
                        nxA.PutBeamForcesLoad(data.ElementIDs, data.Forces, data.Id, data.Title, centers);
                    }
                    else
                    {
                        femapApp?.PutDistributeLoadSet(data.Id, data.Title, data.ElementIDs, data.Forces);
                        ansysApp?.PutDistributeLoad(data.Id, data.ElementIDs, data.Forces, AnsysSteps);
                    }
                }

                if (platesolid.Count > 0)
                {
                    //Обработка совокупности пластин и сплошных элементов
                    PressureOnPlatesSolidsData data = CreatePressureOnPlatesSolids(platesolid);

                    // A PersonalLoad type sends no direction to Femap. Any other type sends the
                    // load direction.
                    femapApp?.PutPressureLoadSet(data.Id, data.Title, data.ElementIDs, data.Pressures, data.Faces, Type == DaltedorFemLoadType.PersonalLoad ? null : data.Direction);

                    femapApp?.HighlightEntities(MeshType.Element, new List<int>(), new HighlightOptions { ShowEntityId = true });

                    // ANSYS always receives the direction, together with
                    // IgnoreInDirectionAnsysApply, which the base class leaves false.
                    ansysApp?.PutPressureLoadSet(data.Id, data.ElementIDs, data.Pressures, data.Faces, data.Direction, AnsysSteps, data.IgnoreInDirectionAnsysApply);

                    // The NX plate/solid call runs in addition to the Femap and ANSYS calls above,
                    // and only when the NX element type is PlateSolid.
                    if (Context.Get().FemApplication() is NxApplication nxA && ElementsTypeNx == WindLoadElementsTypeNx.PlateSolid)
                    {
                        var centers = new List<double[]>();
                        //Расчет центра нагрузки для отрисовки в 3D
                        for (int i = 0; i < data.ElementIDs.Length; i++)
                        {
                            var elemId = data.ElementIDs[i];
                            var element = Model.Elements.GetById(elemId);

                            // ElementIDs, Faces and Pressures are parallel, one entry per loaded
                            // face. An element with several loaded faces therefore appears several
                            // times and gets one centre per face: shells use the element centre,
                            // and solids use the centroid of that face.
                            if (element.IsShellElement)
                            {
                                centers.Add(element.GetCenterArray);
                            }
                            else
                            {
                                if (element is IFaceElement face)
                                {
                                    var nodes = face.FaceNodes(data.Faces[i]);


                                    double cx = 0;
                                    double cy = 0;
                                    double cz = 0;

                                    foreach (var node in nodes)
                                    {
                                        cx += node.X;
                                        cy += node.Y;
                                        cz += node.Z;
                                    }

                                    // Example: face nodes (0,0,0), (2,0,0), (2,2,0) and (0,2,0)
                                    // give the centre (1,1,0).
                                    centers.Add(new[] { cx / nodes.Count, cy / nodes.Count, cz / nodes.Count });
                                }
                            }
                        }

                        nxA.PutPlateSolidPressureFemLoads(data.ElementIDs, data.Faces, data.Pressures, data.Id, data.Title, centers);
                    }

                }
                #endregion

                //Подсвечиваем элементы, к к-ым были приложены нагрузки
                var loadedIds = Selection.Items(MeshType.Element);
                // Plots the load over the current selection's elements, not over
                // AppliedElementIds.
                femapApp?.PlotFemLoad(this, loadedIds, false, view:null);

                // Brings the active FEM application's window forward only when bringToTop is true.
                Context.Get().FemApplication()?.BringToTop(bringToTop);
            }
            catch (Exception e)
            {
                Logger.Log(e);
                return false;
            }
            // The base CreateLoad runs, and true is returned, only when no exception was thrown.
            base.CreateLoad();
            return true;
        }

        /// <summary>
        /// Stores a clone of elems and a new Vector built from the direction's components instead
        /// of keeping the caller's objects. Nothing is recalculated until CreateLoad runs.
        /// </summary>
        public void Edit(ISelectionRule elems, Vector direction)
        {
            Selection = elems.Clone();
            Direction = new Vector(direction.Xyz, false);
        }

        /// <summary>
        /// Returns parallel arrays with one entry per loaded face. Only free faces whose normal is
        /// at least 95 degrees from Direction are loaded.
        /// </summary>
        protected virtual PressureOnPlatesSolidsData CreatePressureOnPlatesSolids(List<int> platesolid)
        {

            var elementsIds = new List<int>();
            var forces = new List<double>();
            var faces = new List<int>();

            var elements = platesolid.Select(id => Model.Elements.GetById(id));
            foreach (var element in elements)
            {
                // Elements that are not IFaceElement are skipped and are not recorded in
                // AppliedElementIds.
                if (!(element is IFaceElement faceElement))
                    continue;

                //Определение общего давления на элемент
                Pressure = GetPressureOnElement(element);
                //Если общее давление равно нулю, то пропускаем элемент
                if (Pressure.IsZero())
                    continue;

                // The element is recorded before any face is checked, so it is recorded even if
                // none of its faces ends up loaded.
                AppliedElementIds.Add(element.Id);

                //Для каждой грани элемента
                for (int face = 1; face <= faceElement.FaceCount; face++)
                {
                    //Определение, является ли грань свободной
                    bool freeFace = faceElement.FreeFace(face, Model.ElementsInNode);

                    if (!freeFace)
                        continue;
                    //Определение угла между нормалью к грани и направлением давления
                    var angle = Vector.AngleBetweenVectorsInDegrees(faceElement.NormalToFace(face).ToArray(), new[] { Direction.X, Direction.Y, Direction.Z });

                    // Example: a normal opposite to Direction gives 180 degrees and is loaded. A
                    // normal perpendicular to it gives 90 degrees and is skipped, as are faces
                    // between 90 and 95 degrees. NaN angles are skipped.
                    if (double.IsNaN(angle) || angle < 95.0) continue;

                    //Если грань элемента обращена к ветру(нагрузке), то к ней приложить давление- помещаем в списки
                    elementsIds.Add(element.Id);

                    if (Context.Get().AppType == AppName.Femap)
                    {
                        // Example for a Femap shell: if face 1 is windward, -Pressure goes on face
                        // 1; if face 2 is windward, +Pressure is also written on face 1.
                        if (element.IsShellElement)
                        {
                            //Femap ожидает Pressure1==Pressure2 поэтому кидаем 1, в следствии Pressure2==Pressure1
                            faces.Add(1);
                            //А направление будет противоположным - возмещаем этим нечётные слои в пластине
                            if (face == 2)
                            {
                                forces.Add(Pressure);
                            }
                            else
                            {
                                forces.Add(-1.0 * Pressure);
                            }
                        }
                        else
                        {
                            forces.Add(Pressure);
                            faces.Add(face);
                        }
                    }
                    else
                    {
                        // Outside Femap, every element type gets the pressure on its actual face
                        // number with no sign change.
                        forces.Add(Pressure);
                        faces.Add(face);
                    }
                    
                }
            }

            var platesolidsData = new PressureOnPlatesSolidsData
            {
                Id = Id,
                Title = Title,
                ElementIDs = elementsIds.ToArray(),
                Pressures = forces.ToArray(),
                Faces = faces.ToArray(),
                Direction = Direction.Xyz
            };
            return platesolidsData;
        }

        /// <summary>
        /// Elements that cannot be found or have no Property are skipped. An exception for one
        /// element is swallowed so the rest are still sorted.
        /// </summary>
        private void SplitElements(List<int> beams, List<int> platesolid)
        {
            var itemsIds = Selection.GetEntitiesIDs(MeshType.Element);
            foreach (var id in itemsIds)
            {
                try
                {
                    var element = Model.Elements.GetById(id);
                    if (element?.Property == null)
                    {
                        continue;
                    }

                    if (element is IShapeElement)
                        beams.Add(id);

                    if (element.DaltedorTopology == DaltedorElementTopology.Plane ||
                        element.DaltedorTopology == DaltedorElementTopology.Volume)
                    {
                        platesolid.Add(id);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        #region Save and Read ANSYS part
        /// <summary>
        /// Протокол записи расширения для АНСИС
        /// </summary>
        /// <param name="binaryWriter"></param>
        /// <returns></returns>
        protected bool SaveAnsysPart(BinaryWriter binaryWriter)
        {
            // A null writer writes nothing and returns false.
            if (binaryWriter == null) return false;

            binaryWriter.Write(AnsysAnalysisId);

            // Layout: an Int32 analysis id, an Int32 count, then count Int32 steps. A count of -1
            // marks a null set, and 0 marks an empty one. Example: id 5 with steps {2, 7} is
            // written as 5, 2, 2, 7.
            binaryWriter.Write(AnsysSteps?.Count ?? -1);

            if (AnsysSteps != null)
            {
                foreach (var item in AnsysSteps)
                {
                    binaryWriter.Write(item);
                }
            }

            return true;
        }

        /// <summary>
        /// Протокол чтения расширения для ANSYS
        /// </summary>
        /// <param name="bReader"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        protected bool LoadDataAnsysPart(BinaryReader bReader, IModel model)
        {
            if (bReader == null || model == null) return false;

            // A stream that ends before this block returns true and leaves AnsysAnalysisId and
            // AnsysSteps unchanged.
            if (bReader.BaseStream.Position >= bReader.BaseStream.Length) return true;

            AnsysAnalysisId = bReader.ReadInt32();

            int stepsCount = bReader.ReadInt32();

            // Any count of zero or more creates a set, so a stored 0 gives an empty set rather
            // than null. Duplicate steps in the stream collapse into one entry.
            if (stepsCount >= 0)
            {
                AnsysSteps = new HashSet<int>();
                for (var i = 0; i < stepsCount; i++)
                {
                    AnsysSteps.Add(bReader.ReadInt32());
                }
            }
            else
            {
                AnsysSteps = null;
            }

            return true;
        }
        #endregion
    }

    /// <summary>
    /// Описывает данные для приложения нагрузки давления к 3D телам и плоскостям
    /// </summary>
    public class PressureOnPlatesSolidsData
    {
        /// <summary>
        /// Id of the load the pressures belong to.
        /// </summary>
        public int Id { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// ElementIDs, Pressures and Faces are parallel: entry i loads face Faces[i] of element
        /// ElementIDs[i] with Pressures[i], and an element id repeats once per loaded face.
        /// </summary>
        public int[] ElementIDs { get; set; }
        public double[] Pressures { get; set; }
        public int[] Faces { get; set; }
        /// <summary>
        /// Passed unchanged to ANSYS with the pressure set. Nothing shown here sets it to true.
        /// </summary>
        public bool IgnoreInDirectionAnsysApply { get; set; } = false;

        /// <summary>
        /// Load direction as x, y and z components.
        /// </summary>
        public double[] Direction { get; set; }
    }

    /// <summary>
    /// Описывает данные для приложения сил к стержневым элементам
    /// </summary>
    public class DistributeLoadSetData
    {
        /// <summary>
        /// Id of the load the forces belong to.
        /// </summary>
        public int Id { get; set; }
        public string Title { get; set; }
        public int[] ElementIDs { get; set; }
        /// <summary>
        /// Three force components per element, in ElementIDs order. Under Femap they are in each
        /// element's coordinate system, and under N3Ddec or C3DD they are global.
        /// </summary>
        public double[] Forces { get; set; }
    }
}
