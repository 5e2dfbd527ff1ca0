/*
 * Enums for table data: load progress states, one key per data table, and a thumbnail display
 * mode.
 */
using UnityEngine;

namespace SSL {
	/// <summary>
	/// Values run from None 0 to Complete 4, with Max 5 placed after them.
	/// </summary>
	public enum eTableLoadStatus
	{
		None,
		Loading,
		SubReload,
		MainReload,
		Complete,
		Max,
	}

    /// <summary>
    /// Keys start at 0 with no None entry, so default(eTableKey) is ArtifactMakeupInfos and not an
    /// empty marker; each key except Max names one table.
    /// </summary>
    public enum eTableKey
    {
        ArtifactMakeupInfos,
        ArtifactSkillInfos,
        CardExpInfos,
        CardInfos,
        CardSellAmountInfos,
        CardStatInfos,
        CardStoryIDInfos,
        CharExpInfos,
        CollectionInfos,
        CollectionListInfos,
        CouponInfos,
        DungeonEventInfos,
        DungeonInfos,
        ElementalSkillInfos,
        EvolutionInfos,
        HolyInfos,
        HouseInfos,
        ItemInfos,
        LandMarkInfos,
        LevelAdvantageInfos,
        LuckyBoxInfos,
        MessageInfos,
        MomentumInfos,
        MonsterGroupInfos,
        MonsterInfos,
        MonsterStatInfos,
        PatternInfos,
        PatternMessageInfos,
        PlayerInfos,
        RankGapInfos,
        RewardInfos,
        SceneInfos,
        SelectRewardInfos,
        ShopInfos,
        SkillInfos,
        SoundInfos,
        StoryInfos,
        SummonInfos,
        TickerInfos,
        WorldInfos,
        ExchangeMoneyInfos,
        LuckyRewardInfos,
        TrophyLevelInfos,
        TrophyInfos,
        TutorialInfos,
        TutorialData,
        BannerInfos,
        NpcInfos,
        NpcTouchInfos,
        LoadingInfos,
        AchievementInfos,
        AchievementSubInfos,
        TitleInfos,
        QuestInfos,
        QuestSubInfos,
        QuestStoryInfos,
        QuestSceneInfos,
        SeasonCardInfos,
        CardSkillAffectInfos,
        CardRankInfos,
        DailyBuffInfos,
        CollectCoinSeasonInfos,
        CollectCoinInfos,
        CollectCoinRewardInfos,
        CollectCoinRankRewardInfos,
        ErrorMessageInfos,
        PlayerRaidResultInfos,
        RaidEventSettingInfos,
        RaidPlayDataInfos,
        RaidResultInfos,
        RaidRewardInfos,
        RaidPatternInfos,
        RaidPatternMessageInfos,
        RaidPatternRuleInfos,
        RaidBossInfos,
        RaidBossSkillInfos,
        RaidBossStatusInfos,
        RaidBossRewardInfos,
        RaidEffectSettingInfos,
        RaidResistInfos,
        GuideImageInfos,
        SummonVoiceInfos,
        LuckyEventInfos,
        EnchantLuckyInfos,
        AvoidCountInfos,
        RaidPlayerEventInfos,
        AssistInfos,
        RaidResistFailInfos,
        CraftInfos,
        ItemBuffInfos,
        CardDurationInfos,
        /// <summary>
        /// Values are positional: adding a key anywhere other than just before Max shifts the value
        /// of every later key and of Max, which is 91 for the 91 keys listed.
        /// </summary>
        Max
    }

	/// <summary>
	/// Thumbnail display modes: None (0) or Selectable (1).
	/// </summary>
	public enum eThumbnailType
	{
		None,
		Selectable,
	}
}
