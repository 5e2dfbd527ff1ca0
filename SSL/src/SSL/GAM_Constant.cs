using System;


namespace SSL
{
	/// <summary>
	/// Every value is explicit. Max (47) is one past Craft (46) and counts the layouts from None to
	/// Craft.
	/// </summary>
	public enum eLayOutInst
	{
        /// <summary>
        /// None is 0, so an unassigned eLayOutInst means no layout.
        /// </summary>
        None = 0,
        Version = 1,
		Off_Field1 = 2,
		CreateAvata = 3,
		CreateHoly = 4,
		CreateFamily = 5,
		Main = 6,
		Information = 7,
		Friends = 8,
		Adventure = 9,
		BattleList = 10,
		Deck = 11,
		Messenger = 12,
		Collection = 13,
		Off_Field2 = 14,
		Gacha = 15,
		DailyDungeonEncounter = 16,
		Shop = 17,
		Off_Field3 = 18,
		OutpostDungeonLobby = 19,
		GuerillaLobby = 20,
		Dungeon = 21,
		BattleEncounter = 22,
		BattleResult = 23,
		Battle = 24,
		Arena = 25,
		OutPost = 26,
		Enchant = 27,
		Evolution = 28,
		Sale = 29,
		DailyDungeon = 30,
		OutpostEncounter = 31,
		ArenaEncounter = 32,
		ArenaResult = 33,
		Achievement = 34,
		SocialRaidEncounter = 35,
		SocialRaidResult = 36,
		SocialRaid = 37,
		EventDungeonList = 38,
		HighDungeon = 39,
		NewBattle = 40,
		NewSocialRaid = 41,
		CollectionCoinRank = 42,
		ArenaRewardInfo = 43,
        AdultEvent = 44,
        Occupation = 45,
		Craft = 46,
		Max = 47,
	}

	//! 입력 잠금
	public enum eInputLock
	{
		/// <summary>
		/// None is 0, so default(eInputLock) means no lock.
		/// </summary>
		None = 0,		//! 입력 잠금이 없음
		Managed,		//! 관리 됨
		ManagedDelay,	//! 관리 됨 (Delay)
		ManagedEvent,	//! 관리 됨 (Event)
		/// <summary>
		/// Unlike ManagedEvent, this lock stays after the dialog closes, until the event ends.
		/// </summary>
		ManagedEventDialog,	//! 관리 됨 (Dialog가 닫혀도 Event가 종료 될 때까지 유지 됨)
	}

	//! 로딩 표시
	public enum eLoadingVis
	{
		/// <summary>
		/// None is -1, so default(eLoadingVis) is Data (0), the opaque display, not hidden. Set
		/// None explicitly to hide.
		/// </summary>
		None = -1,		//! 비표시
		Data,			//! 데이터(불투명)
		Network,		//! 네트웍(반투명)
		Battle,			//! 배틀(VIS)
		DataWait,		//! 데이터 대기(로딩 없음)
		/// <summary>
		/// Max is 4 and counts Data, Network, Battle and DataWait; None (-1) is not included.
		/// </summary>
		Max,
	}

	//! 마켓
	public enum eMarketType
	{
		/// <summary>
		/// None is 0, so an unassigned market is "not decided". Values run implicitly to Max at 8.
		/// </summary>
		None = 0,		//! 마켓 없음(미정)
		GooglePlay,		//! 구글 플레이 스토어
		TStore,         //! T 스토어
		OllehMarket,    //! 올레 마켓
		OZStore,        //! OZ 스토어
		NStore,			//! 엔 스토어
		AppleAppStore,	//! 애플 앱스토어
		/// <summary>
		/// All_NoneUse is a distinct value (7) that stands for all markets.
		/// </summary>
		All_NoneUse,	//! 전체(미사용)
		Max,
	}

	//! login 타입
	public enum eLoginType
	{
		/// <summary>
		/// None is 0; Guest is 1 and GameCenter is 2. END (3) marks the end of the list.
		/// </summary>
		None = 0,       //아무값
		Guest,          //게스트
		GameCenter,		//게임센터
		END,
	}

	public enum eGCReceive
	{
		/// <summary>
		/// Implicit values from 0: Login 1, Connect 2, Succession 3, DMMLogin 4, END 5.
		/// </summary>
		None = 0,
		Login,
		Connect,
		Succession,
		DMMLogin,
		END,
	}

	// 받기 상태 확인
	public enum eMessageReceiveState : int
	{
		/// <summary>
		/// Values are explicit from 0 to 5. None (0) is the default, and MAX (5) is one past
		/// DeleteByGM.
		/// </summary>
		None = 0,
		New = 1,
		ReceiveByUser = 2,
		DeleteByUser = 3,
		DeleteByGM = 4,
		MAX = 5,
	}

    // 카르마 변화 타입
    public enum eKarmaChangeType
    {
        /// <summary>
        /// Increase and Decrease change the amount by a value, while Set replaces it. Max (4) is
        /// one past Set.
        /// </summary>
        None = 0,
        Increase = 1,
        Decrease = 2,
        Set = 3,
        Max = 4,
    }

    // 카드 시간 연장 타입
    public enum eExtendTimeType
    {
        /// <summary>
        /// The extension kinds are explicit 1 to 4. None is 0 and Max is 5, one past ExtendTime4.
        /// </summary>
        None = 0,
        ExtendTime1 = 1,
        ExtendTime2 = 2,
        ExtendTime3 = 3,
        ExtendTime4 = 4,
        Max = 5,
    }
}
