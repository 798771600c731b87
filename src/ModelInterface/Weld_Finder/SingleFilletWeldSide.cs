/*
 * Names the +Y or -Y side for IWeldPart.SingleFilletWeldSide.
 */
using System.ComponentModel;

namespace ModelInterface.Weld_Finder
{
    public enum SingleFilletWeldSide
    {
        [Description("+Y")]
        PlusY,
        [Description("-Y")]
        MinusY
    }
}
