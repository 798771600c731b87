namespace ModelInterface
{
    /// <summary>
    /// Available window shades.
    /// </summary>
    public enum EWindowShadeBackOpt         
    {
        /// <summary>
        /// Vertical shading.
        /// </summary>
        Vertical,
        
        /// <summary>
        /// Horizontal shading.
        /// </summary>
        Horizontal,
        
        /// <summary>
        /// Diagonal shading from left to right.
        /// </summary>
        DiagonalUp, 
        
        /// <summary>
        /// Diagonal shading from right to left.
        /// </summary>
        DiagonalDown, 

        /// <summary>
        /// Use square spots.
        /// </summary>
        SquareSpot,

        /// <summary>
        /// Use round spots.
        /// </summary>
        CircularSpot, 
        
        /// <summary>
        /// Horizontal shading with horizon at a given height.
        /// </summary>
        Horizon, 
        
        /// <summary>
        /// Uses the given bitmap tiled to fill the window.
        /// </summary>
        Bitmap, 
        
        /// <summary>
        /// Stretches a given bitmap to fill the window.
        /// </summary>
        StretchedBitmap 
    }
}
