namespace ModelInterface.Shape
{
    /// <summary>
    /// Shape described by the solver's section dimensions, in the solver's DIM order.
    /// </summary>
    public interface IShapeNastran
    {
        double Dim1 { get; }
        double Dim2 { get; }
        double Dim3 { get; }
        double Dim4 { get; }
        double Dim5 { get; }
        double Dim6 { get; }
    }
}
