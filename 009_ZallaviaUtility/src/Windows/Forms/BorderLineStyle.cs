namespace Zallavia.Utility.Windows.Forms
{
    /// <summary>
    /// Which sides of a panel get a border line: L(eft), T(op), R(ight), B(ottom) and their combinations.
    /// </summary>
    public enum BorderLineStyle
    {
        None = 0,
        Left,
        Top,
        Right,
        Bottom,
        LT,
        LR,
        LB,
        TR,
        TB,
        RB,
        LTR,
        LTB,
        LRB,
        TRB,
        LTRB
    }
}
