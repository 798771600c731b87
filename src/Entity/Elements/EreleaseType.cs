/*
 * Enumerates six ordinal release positions numbered 0 to 5, and material orientation modes.
 */
namespace Entity.Elements
{
    public enum EreleaseType
    {
        First = 0,
        Second = 1,
        Third = 2,
        Fourth = 3,
        Fifth = 4,
        Sixs = 5
    }

    public enum MaterialOrientationType
    {
        None = 0,
        OrientedByAngle = 1,
        OrientedByCoordinateSystem = 2
    }
}
