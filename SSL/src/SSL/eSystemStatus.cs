/*
 * Lifecycle states of a game system, including a preview state, from None to Max.
 */
namespace SSL
{
    public enum eSystemStatus
    {
        None,
        Open,
        Closing,
        Close,
        Preview,
        Max,
    }
}
