/*
 * Server roles a request can target; None is 0 and Max is 5.
 */
namespace SSL
{
    public enum eServerType
    {
        None,
        GM,
        Game,
        Raid,
        RaidInfo,
        Max,
    }
}
