namespace ModelInterface
{
    public enum EDeformedFormat
    {
        None = 0,
        Deformed = 1,
        Animate = 2,
        AnimateMulticase = 3,
        Arrow = 4,
        /// <summary>
        /// ModelUndef shares value 0 with None, so the two cannot be told apart once stored.
        /// </summary>
        ModelUndef = 0,
        /// <summary>
        /// Trace format
        /// </summary>
        Trace = 5,

        /// <summary>
        /// Streamline format
        /// </summary>
        Streamline = 6
    }
}
