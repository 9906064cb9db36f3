/*
 * Fader-close choices for an item; PlayItem maps them onto APL actions, with Pause becoming
 * Continue.
 */
namespace Playout.Kernel
{
    public enum FaderCloseBehavior
    {
        Pause=0,
        JumpToNext=1,
        Loop=2
    }
}
