/*
 * Names the two methods for chord allowable stress: Api and IsoNorsok.
 */
namespace DALTEDOR.Model.ConnectionFinders.Chord
{
    public enum ChordAllowableStressMethod
    {
        Api,
        IsoNorsok
    }
}
