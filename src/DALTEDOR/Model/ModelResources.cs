namespace DALTEDOR.Model
{
    /// <summary>
    /// Names of the coordinate directions that the model's result tables show.
    /// </summary>
    public static class ModelResources
    {
        public static string Axis_X => "X";
        public static string Axis_Y => "Y";
        public static string Axis_Z => "Z";
    }
}
