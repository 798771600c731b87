namespace DALTEDOR.Model.PanelFindersNew
{
    /// <summary>
    /// Views the panel finder's plots apply. ApplyView takes the value as the number of legend
    /// levels, and the panel plots color by twelve levels.
    /// </summary>
    internal enum ViewType
    {
        SideISO = 12,
        Iso = 12
    }

    /// <summary>
    /// The iso view of the stiffener and plate plots, as a number of legend levels for ApplyView.
    /// </summary>
    internal static class LViews
    {
        public const int isoView = (int)ViewType.Iso;
    }

    /// <summary>
    /// Output vectors of the section plots: the first plot makes a new one, the others draw on
    /// the current one.
    /// </summary>
    internal enum FemView
    {
        New = 110,
        NewOnCurrent = 111
    }

    internal static class AnalysisTools
    {
        /// <summary>
        /// The axonometric view of the section plots, as a number of legend levels for ApplyView.
        /// </summary>
        internal enum ViewType
        {
            Axonometric = 12
        }
    }
}
