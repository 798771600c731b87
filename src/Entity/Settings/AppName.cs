namespace Entity.Settings
{
    /// <summary>
    /// Application edition whose defaults CategorySettings fills (stress and dimension formats).
    /// </summary>
    public enum AppName
    {
        Steel,
        HSS,
        Aluminum
    }
}
