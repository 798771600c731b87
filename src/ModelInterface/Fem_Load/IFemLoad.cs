/*
 * Declares the contracts for FEM loads. A load has a type, a collection of definitions addressed
 * by id and title, a description table that can be converted through an optional unit system, and
 * a CreateLoad call. The complex variant adds a selection rule that is set through SetSelection.
 * Plot descriptions render a bitmap at a requested width and height.
 */
using System.Drawing;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model;
using ModelInterface.Constraint;
using ModelInterface.Entity_Comparer;
using ModelInterface.Unit_System;

namespace ModelInterface.Fem_Load
{
    public interface IComplexFemLoad : IFemLoad
    {
        ISelectionRule Selection { get; }
        void SetSelection(ISelectionRule selection);
    }

    public interface IFemLoad : IEntityIdTitle, ISaveModelItem, ISaveBase, IEntityComparer<IFemLoad>
    {
        DaltedorFemLoadType Type { get; }
        bool Editable { get; }
        Common.CustomDataTable GetDescriptionTable(IUnitConverterSystem unitSystem = null);
        ICollectionIdTitle<IFemLoadDefinition> Definitions { get; set; }
        bool IsPressureLoad { get; }
        bool CreateLoad(bool bringToTop = true);
    }

    public interface IFemLoadDefinition : IEntityIdTitle
    {
        string AppliedOn { get; }
        string Type { get; }
        string LoadValues { get; }
        FemLoadType FemLoadType { get; }
        ICoordinateSystem Csys { get; set; }
    }

    public interface IPlotDescription
    {
        Bitmap GetPlot(int width, int height);
    }
}
