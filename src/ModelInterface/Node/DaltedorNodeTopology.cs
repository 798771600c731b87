namespace ModelInterface.Node
{
    /// <summary>
    /// What a node stands for in the recognition: a node of the mesh, or a dummy node that only
    /// joins dummy panels.
    /// </summary>
    public enum DaltedorNodeTopology
    {
        None,
        Dummy
    }
}
