/*
 * Kinds of popup that can appear unprompted; unlike most enums here it has no Max, so UserReward
 * (11) is the last value.
 */
namespace SSL
{
    public enum eSuddenPopup
    {
        None,
        DailyReward,
        WebBanner,
        MainMovie,
        PopupNotice,
        LevelUp,
        AchieveComplete,
        QuestComplete,
        NewQuest,
        DungeonReward,
        ChangeLayoutInst,
        UserReward,
    }
}
