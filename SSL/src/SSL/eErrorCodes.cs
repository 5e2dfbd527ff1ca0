using System;
using System.Collections.Generic;


namespace SSL
{
    //! 반환값 - Enum
    public enum eErrorCodes
    {
        /// <summary>
        /// DEFAULT_ERROR is -1, not 0. An unassigned eErrorCodes field or default(eErrorCodes)
        /// therefore reads as OK, not as this error.
        /// </summary>
        DEFAULT_ERROR = -1,

        #region 일반 0~99
        /// <summary>
        /// OK is 0 and OK_CHECK_1 to OK_CHECK_5 take 1 to 5 implicitly. These are the only values
        /// at or below 5 besides DEFAULT_ERROR.
        /// </summary>
        OK = 0,  /*! 정상(성공) */
        OK_CHECK_1,
        OK_CHECK_2,
        OK_CHECK_3,
        OK_CHECK_4,
        OK_CHECK_5,

        /// <summary>
        /// Pinned to 6, directly after OK_CHECK_5 (5). A new implicit member added before it would
        /// also get 6. C# allows duplicate enum values, so that clash compiles without warning.
        /// </summary>
        UNKNOWN_ERROR = 6,

        /// <summary>
        /// Values run on implicitly from UNKNOWN_ERROR: NOT_INITIALIZED is 7 and INVALID_NICKNAME
        /// is 15.
        /// </summary>
        NOT_INITIALIZED,     /*! 초기화되지 않음 */
        NOT_LOGGED_IN,       /*! 로그인되지 않았음 */
        INVALID_LOGIN_INFO,  /*! 잘못된 로그인 정보 */
        LOGIN_DENIED,        /*! 로그인 할 수 없음(ex. 연령제한) */
        TIME_OUT,            /*! 타임아웃 */
        INVALID_ARGUMENT,    /*! 인수가 잘못됨 (정의되지 않은 값) */
        INVALID_STATE,       /*! 잘못된 상태 */
        INVALID_GID,         /*! pnf에 등록되지 않은 gid */
        INVALID_NICKNAME,    /*! 잘못된 닉네임 */
        #endregion

        #region ERROR(CODE~99)
        /// <summary>
        /// ERROR_CHECK_1 to ERROR_CHECK_10 are 100 to 109, and ERROR_CHECK_MEMORY_1 is 110.
        /// </summary>
        ERROR_CHECK_1 = 100,
        ERROR_CHECK_2,
        ERROR_CHECK_3,
        ERROR_CHECK_4,
        ERROR_CHECK_5,
        ERROR_CHECK_6,
        ERROR_CHECK_7,
        ERROR_CHECK_8,
        ERROR_CHECK_9,
        ERROR_CHECK_10,
        ERROR_CHECK_MEMORY_1,
        #endregion

        #region 서버에서 발생시키는 모든 에러는 4000대로 사용!!!(100~2000은 그대로만 사용하세요.)
        /*! 서버 연결 관련 */
        DISCONNECTED_ERROR = 1001,  /* 서버 연결 오류 */
        /// <summary>
        /// Implicit from 1001: DATA_ERROR 1002, MEMBER_BLOCK 1003, MEMBER_OUT 1004,
        /// UPDATE_APK_VERSION 1005, UPDATE_PATCH_VERSION 1006, MEMBER_CHANGE 1007,
        /// SYSTEM_CHECKING_1 1008, SYSTEM_CHECKING_2 1009, SERVER_FULL_USER 1010. Inserting a line
        /// shifts all of these.
        /// </summary>
        DATA_ERROR,                 /* 일반적인 에러 */
        MEMBER_BLOCK,               /* 유저 차단 */
        MEMBER_OUT,                 /* 유저 삭제 */
        UPDATE_APK_VERSION,         /* 마켓에서 최신 버전을 다운로드 받아야 합니다. */
        UPDATE_PATCH_VERSION,       /* 패치 다운로드 필요 */
        MEMBER_CHANGE,              /* 유저 디비 이관작업 필요 */
        /// <summary>
        /// The two maintenance stages are adjacent values, 1008 and 1009. Compare them
        /// individually; don't assume a range.
        /// </summary>
        SYSTEM_CHECKING_1,          /* 점검 1단계 - 로그인 불가 */
        SYSTEM_CHECKING_2,          /* 점검 2단계 - 동시접속 제한 */
        SERVER_FULL_USER,           /* 서버 유저 제한 */

        /*! 공통 사항 */
        COMMON_INVALID_DATA = 1500,	/* 잘못된 정보 */
        /// <summary>
        /// Implicit from 1500: COMMON_FAILE_REWARD is 1501 and COMMON_FAILE_DB_SAVE is 1502.
        /// </summary>
        COMMON_FAILE_REWARD,		/* 보상 실패 */
        COMMON_FAILE_DB_SAVE,		/* 서버 저장 실패 */

        /// <summary>
        /// Implicit from 1600 to 1605, ending with COMMON_EXP_ADD_ERR_INVALID_CHAR_EXP at 1605.
        /// </summary>
        COMMON_EXP_ADD_ERR = 1600,                  /* 경험치 추가 오류 */
        COMMON_EXP_ADD_ERR_NEED_TROPHY,             /* 경험치 추가 오류 - 트로피 작업이 필요 */
        COMMON_EXP_ADD_ERR_INVALID_BEFORE_TROPHY_ID,/* 경험치 추가 오류 - 잘못된 이전 트로피 ID */
        COMMON_EXP_ADD_ERR_INVALID_NEXT_TROPHY_ID,  /* 경험치 추가 오류 - 잘못된 다음 트로피 ID */
        COMMON_EXP_ADD_ERR_INVALID_TROPHY_EXP,      /* 경험치 추가 오류 - 트로피 경험치가 맞지 않음 */
        COMMON_EXP_ADD_ERR_INVALID_CHAR_EXP,        /* 경험치 추가 오류 - 캐릭터 경험치 부족 */
		#endregion

		//------------------------------------------------------------------

        #region [REQ_VERSION_INFO](2000~)
        Version = 2000, /* 버전체크 */
        #endregion 

        #region [PMANG SDK REQ LOGIN](2100~)
        /// <summary>
        /// From here on, each request has a base value at a round hundred. Its results take base+1,
        /// base+2 and so on, each assigned explicitly, so reordering lines does not change any
        /// value.
        /// </summary>
        InitPMang = 2100,                   /*! PMang SDK 초기화(초기화 후 lockapp체크, 온라인 실행 필요) */
        #endregion

        #region [REQ_LOGIN](2200~)
        /// <summary>
        /// DebugLogin_LOGIN_OK (2201) is a success result, not an error, although it sits in the
        /// same numbering block as error results.
        /// </summary>
        DebugLogin = 2200,                  /* 디버그 로그인(맥스오너) */
        DebugLogin_LOGIN_OK = 2201,                     /* 성공 */
        #endregion

        #region [REQ_JOIN](2300~)
        Join = 2300,                        /* 바로시작 계정생성하기 */
        /// <summary>
        /// Join_LOGIN_OK (2301) is likewise a success code.
        /// </summary>
        Join_LOGIN_OK = 2301,                              /* 성공 */
        #endregion

        #region [REQ_REGISTER_CHECK](2400~)
        RegisterCheck = 2400,               /* 유저 신규 등록 체크 */
        #endregion 

        #region [REQ_REGISTER](2500~)
        Register = 2500,                    /* 유저 신규 등록 */
        Register_INVALID_PARAMETER = 2501,             /* 잘못된 인자값 */
        Register_OVERLAP_NICKNAME = 2502,              /* 중복된 닉네임 */
        Register_OVERLAP_ACCOUNTKEY = 2503,            /* 중복된 디바이스키 */
        /// <summary>
        /// Retry result: the request is expected to be sent again rather than treated as final.
        /// </summary>
        Register_WORK_BLOCK_NICKNAME = 2504,           /* 아직 작업 중(다시 요청 필요) */
        #endregion 

        #region [REQ_LOGOUT](2600~)
        Logout = 2600,                      /* 게임종료 요청(ex. 다른 기기로의 데이터 승계, 데이터 삭제 등) */
        #endregion 


        //------------------------------------------------------------------
		#region [REQ_HOLY_SELECT](2700~)
		HolySelect = 2700,                  /* 수호카드 변경 */
        HolySelect_ALREADY_SELECTED = 2701,            /* 이미 설정된 카드 */
        /// <summary>
        /// Checks the leader card's AsalraPotion value. The same rule returns under other codes in
        /// LeaderDeckSlotNum (5103) and DeckNumChange (12002).
        /// </summary>
        HolySelect_INVALID_LEADERCARD = 2702,          /* 리더카드 AsalraPotion이 0이 아님 */
		#endregion 

		//------------------------------------------------------------------
		#region [REQ_HOUSE_SELECT](2800~)
		HouseSelect = 2800,                 /* 대표칭호변경 */
        HouseSelect_ALREADY_SELECTED = 2801,           /* 이미 설정된 칭호 */
		#endregion 

		//---------------------------------------------------------------------
		#region [REQ_LOGIN_REWARD](2900~)
		LoginReward = 2900,					/* 로그인 보상 */
        LoginReward_NOT_EVENT = 2901,                  /* 이벤트 없음 */
        LoginReward_ALREADY_REWARD = 2902,             /* 이미 보상 받음 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_TITLE_SELECT](3000~)
		TitleSelect = 3000,                 /* 업적 타이틀 장착 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_INTRODUCTION_SAVE](3100~)
		IntroductionSave = 3100,            /* 자기소개 설정 */
        /// <summary>
        /// Retry result, like Register_WORK_BLOCK_NICKNAME.
        /// </summary>
        IntroductionSave_WORK_BLOCK_INTRODUCTION = 3101,   /* 아직 작업 중(다시 요청 필요) */
		#endregion 

		//---------------------------------------------------------------------

		#region [REQ_TUTORIAL_INDEX_SAVE](3200~)
		TutorialIndexSave = 3200,           /* 튜토리얼 숫자 저장 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_CARD_SELL](3300~)
		CardSell = 3300,                    /* 카드 팔기 */
        CardSell_INVALID_DECK = 3301,                  /* 이미 덱 사용 중 */
        CardSell_INVALID_NO_CARD = 3302,               /* 없는 카드 */
        CardSell_INVALID_NO_SELL = 3303,               /* 팔 수 없는 카드 */
        /// <summary>
        /// A sell of a timed card is refused here when the card is not a timed card; see the
        /// existing note.
        /// </summary>
        CardSell_INVALID_EXPIRETIME = 3304,            /* 기간권이 아님 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_CARD_ENCHANT](3400~)
		CardEnchant = 3400,                 /* 카드 강화 */
        CardEnchant_INVALID_NO_CARD = 3401,            /* 없는 카드 */
        CardEnchant_NOT_MAX_LEVEL_CARD = 3402,         /* MAX LV 아님 */
        CardEnchant_NOT_CARDTYPE = 3403,               /* CARDTYPE이 이상 */
        CardEnchant_INVALID_DECK = 3404,               /* 잘못된 덱 체크 */
        CardEnchant_NOT_ENOUGH_KARMA = 3405,           /* 카르마 부족 */
        CardEnchant_NOT_MATERIAL_CARD = 3406,          /* 재료카드 잘꾸었음 */
        CardEnchant_NOT_MATERIAL_CASH = 3407,          /* LUCKY 주문서 부족 */
        CardEnchant_INVALID_DURATIONTYPE = 3408,       /* 재료카드 기간권임 */
        /// <summary>
        /// 3408 and 3409 both concern timed material cards but are separate results. Handle both.
        /// </summary>
        CardEnchant_INVALID_MATERIAL_EXPIRETIME = 3409, /* 재료 기간권이 아님 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_CARD_EVOLUTION](3500~)
		CardEvolution = 3500,               /* 카드 진화 */
        CardEvolution_INVALID_NO_CARD = 3501,          /* 없는 카드 */
        CardEvolution_NOT_ENOUGH_KARMA = 3502,         /* 카르마 부족 */
        CardEvolution_NOT_MATERIAL_CARD = 3503,        /* 재료카드 부족 */
        CardEvolution_NOT_MAX_LEVEL_CARD = 3504,       /* 진화시킬 카드가 MAX LV이 아님 */
        CardEvolution_INVALID_NO_EVOLUTION = 3505,     /* 진화시킬 카드가 진화 안하는 카드 */
        CardEvolution_NOT_ENOUGH_COST = 3506,          /* 진화 cost부족 */
        CardEvolution_NOT_ENOUGH_ITEM = 3507,          /* 진화 아이템 부족 */
        CardEvolution_INVALID_SPECIAL_ITEM = 3508,     /* 진화 특수 아이템 잘못됨 */
        CardEvolution_NOT_ENOUGH_SPECIAL_ITEM = 3509,  /* 진화 특수 아이템 부족 */
        CardEvolution_INVALID_EXPIRETIME_SPECIAL_ITEM = 3510, /* 특수 아이템 기간권임 */
        /// <summary>
        /// The special item (3510) and the ordinary evolution item (3511) each have their own
        /// timed-item result.
        /// </summary>
        CardEvolution_INVALID_EXPIRETIME_ITEM = 3511,     /* 진화 아이템 기간권임 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_CARD_LOCK](3600~)
		CardLock = 3600,                    /* 카드 잠금 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_ITEM_SELL](3700~)
		ItemSell = 3700,                    /* 아이템 팔기 */
        ItemSell_INVALID_NO_SELL = 3701,               /* 해당 아이템 판매불가 */
        ItemSell_INVALID_NOT_ENOUGH_ITEM = 3702,       /* 아이템 개수 잘못됨(0개) */
        ItemSell_INVALID_DURATIONTYPE = 3703,          /* 잘못된 기간권임 */
        ItemSell_INVALID_EQUIP = 3704,                 /* 장착되어 있음 */
		#endregion 

		//------------------------------------------------------------------
		#region [REQ_ITEM_USE](3800~)
		ItemUse = 3800,						/* 아이템 사용 */
		ItemUse_INVALID_NOT_ENOUGH_LEVEL = 3801,       /* 레벨 부족 */
		ItemUse_INVALID_NOT_ENOUGH_ITEM = 3802,        /* 아이템 부족 */
		ItemUse_FULL_KI_MAX = 3803,                    /* 사용하려는 기가 가득 차있음 */
		ItemUse_FULL_CARD_INVEN = 3804,                /* 카드인벤 가득참 */
		ItemUse_FULL_EXPANSION_CARD_INVEN = 3805,		/* 도보카드인벤 가득참 */
		ItemUse_NOT_FOUND_RAID = 3806,                  /* 원정 대원 리스트(원정대 첫화면)에서만 사용가능 */
		ItemUse_NOT_OPEN_OUTPOST = 3807,                /* 원정대 오픈 시간이 아니어서 원정 대원 리스트에서 사용 불가 */
		ItemUse_INVALID_EXPIRETIME_ITEM = 3808,         /* 기간제 아이템이 아님 */
		/// <summary>
		/// Timed items may be used only one at a time. The same rule appears for mail rewards as
		/// 6202.
		/// </summary>
		ItemUse_INVALID_DURATION_ITEM_COUNT = 3809,     /* 1개 이상 사용하려고 함 */
		ItemUse_INVALID_SLOT_CHARM = 3810,				/* 해당 슬롯에 눈부적을 사용하지 못함 */
		#endregion

		//------------------------------------------------------------------

		#region [REQ_FRIEND_FIND](3900~)
		FriendFind = 3900,                  /* 친구 제작자 게임ID 찾기 */
        FriendFind_INVALID_DATA = 3901,                /* 잘못된 데이터 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_FRIEND_LIST](4000~)
		FriendList = 4000,                  /* 친구 목록 요청 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_FRIEND_SEARCH](4100~)
		FriendSearch = 4100,                /* 친구 찾기 */
        FriendSearch_INVALID_DATA = 4101,              /* 잘못된 친구 데이터 */
        FriendSearch_INVALID_MINE = 4102,              /* 자기자신 */
        FriendSearch_INVALID_FRIEND = 4103,            /* 이미 친구 */
        FriendSearch_INVALID_FRIEND_REQUEST = 4104,    /* 이미 친구신청 보냄 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_FRIEND_RANDOM](4200~)
		FriendRandom = 4200,                /* 최근수패자기준모험대원 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_FRIEND_SEND](4300~)
		FriendSend = 4300,                  /* 친구 요청하기 */
        FriendSend_INVALID_MINE = 4301,                /* 자기자신 */
        /// <summary>
        /// The per-day limit of 80 is enforced by the server. The client only receives this code.
        /// </summary>
        FriendSend_FULL_TODAY_FRIEND_REQUEST = 4302,   /* 하루에 80명 이상 친구 신청함 */
        FriendSend_INVALID_FRIEND = 4303,              /* 없는 친구 */
        FriendSend_FULL_MINE_FRIEND_COUNT = 4304,      /* 신청자 친구 다참 */
        FriendSend_FULL_FRIEND_COUNT = 4305,           /* 당사자 친구 다참 */
        FriendSend_ALREADY_MINE_FRIEND_REQUEST = 4306, /* 이미 신청받은 유저 */
        FriendSend_ALREADY_FRIEND = 4307,              /* 이미 친구 */
        /// <summary>
        /// The two "already requested" cases tell which side sent the pending request: 4308 is the
        /// caller's own, 4309 the other user's.
        /// </summary>
        FriendSend_ALREADY_FRIEND_REQUEST1 = 4308,     /* 이미 자기 친구구신청 */
        FriendSend_ALREADY_FRIEND_REQUEST2 = 4309,     /* 이미 상대방 친구신청 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_FRIEND_ACCEPT](4400~)
		FriendAccept = 4400,                /* 친구 수락하기 */
        FriendAccept_INVALID_FRIEND = 4401,            /* 없는 친구 */
        FriendAccept_FULL_MINE_FRIEND_COUNT = 4402,    /* 신청자 친구 다참 */
        FriendAccept_FULL_FRIEND_COUNT = 4403,         /* 당사자 친구 다참 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_FRIEND_DENY](4500~)
		FriendDeny = 4500,                  /* 친구 거부하기 */
        FriendDeny_NOT_FRIEND_REQUEST = 4501,          /* 친구신청 아님 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_FRIEND_HELPER](4600~)
		FriendHelper = 4600,                /* 친구 도우미 설정 */
        FriendHelper_INVALID_FRIEND = 4601,            /* 없는 친구 */
        FriendHelper_ALREADY_HELPER = 4602,            /* 이미 도우미 친구 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_FRIEND_DELETE](4700~)
		FriendDelete = 4700,                /* 친구 삭제하기 */
        FriendDelete_INVALID_FRIEND = 4701,            /* 없는 친구 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_FRIEND_HELPER_REWARD_CHECK](4800~)
		FriendHelperRewardCheck = 4800,     /* 친구 도우미 보상 가져가기 */
        FriendHelperRewardCheck_INVALID_FRIEND = 4801, /* 없는 친구 */
        /// <summary>
        /// FROM is the sender side and TO the receiver side of the helper relation.
        /// </summary>
        FriendHelperRewardCheck_NOT_HELPER_FROM_DATA = 4802, /* 도우미 친구가 아님(보낸사람) */
        FriendHelperRewardCheck_NOT_HELPER_TO_DATA = 4803, /* 도우미 친구가 아님(받는사람) */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_DECK_AUTOSET](4900~)
		DeckAutoSet = 4900,                 /* 덱정보 오토셋 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_DECK_SAVE](5000~)
		DeckSave = 5000,                    /* 덱정보 저장요청하기 */
        DeckSave_NOT_ENOUGH_COST = 5001,               /* 소환 COST 에러 */
        DeckSave_INVALID_CARDTYPE = 5002,              /* 잘못된 CardType */
        DeckSave_INVALID_CARDID = 5003,                /* CardID가 이상 */
        DeckSave_INVALID_LEADERCARD = 5004,            /* 잘못된 리더카드 */
        DeckSave_INVALID_LEVEL = 5005,                 /* 감옥 카드 */
        DeckSave_INVALID_DURATIONTYPE = 5006,          /* 잘못된 카드 DurationType */
        DeckSave_INVALID_EXPIRETIME_CARD = 5007,       /* 지급기간 카드가 아님 */
        /// <summary>
        /// A leader card may never be a timed card. DeckSave reports this separately from the
        /// general DurationType result 5006.
        /// </summary>
        DeckSave_INVALID_LEADERCARD_DURATIONTYPE = 5008, /* 리더카드는 기간제 불가 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_LEADER_DECK_SLOT_NUM](5100~)
		LeaderDeckSlotNum = 5100,           /* 부대장카드 슬롯넘버 변경하기 */
        LeaderDeckSlotNum_INVALID_CARDSLOT = 5101,     /* 잘못된 카드슬롯 */
        LeaderDeckSlotNum_INVALID_DECK = 5102,         /* 덱에 없는 리더카드 */
        LeaderDeckSlotNum_INVALID_LEADERCARD = 5103,   /* AsalraPotion이 0이 아닌 카드 */
        LeaderDeckSlotNum_INVALID_LEVEL = 5104,        /* 감옥 카드 */
        LeaderDeckSlotNum_INVALID_DURATIONTYPE = 5105, /* 잘못된 카드 DurationType */
		#endregion 

		//------------------------------------------------------------------
		#region [REQ_DUNGEON_IN](5200~)
		DungeonIn = 5200,					/* 던전 입장 요청 */
		/// <summary>
		/// The DungeonIn block uses 5201 to 5210.
		/// </summary>
		DungeonIn_BATTLE_ING = 5201,					/* 진행 중인 전투가 있음 */
		DungeonIn_INVEN_FULL = 5202,					/* 카드 인벤토리 꽉참 */
        DungeonIn_PRE_DUNGEON_NOT_CLEAR = 5203,        /* 전제 던전 조건 불충분 */
        DungeonIn_LIMIT_LEVEL = 5204,                  /* 입장 레벨 제한 */
        DungeonIn_DAILY_DUNGEON_NOT_DAY = 5205,       /* 모험 오픈 시간이 아님 */
        DungeonIn_OUTPOST_DUNGEON_NOT_OPEN = 5206,    /* 원정대 오픈 시간이 아님 */
        DungeonIn_GUERRILLA_DUNGEON_NOT_DAY = 5207,    /* 게릴라 오픈 시간이 아님 */
        DungeonIn_GUERRILLA_ALREADY_CLEAR = 5208,    /* 게릴라 클리어 한 던전임 */
        /// <summary>
        /// These two carry the DungeonMoveDiceStart prefix but are numbered inside the DungeonIn
        /// block (5209, 5210), not near DungeonMoveDiceStart (5309). Match results by value, not by
        /// name prefix or by hundred.
        /// </summary>
        DungeonMoveDiceStart_GUERRILLA_DUNGEON_NOT_DAY = 5209,    /* 게릴라 오픈 시간이 아님 */
        DungeonMoveDiceStart_GUERRILLA_ALREADY_CLEAR = 5210,    /* 게릴라 클리어 한 던전임 */
		#endregion

		//------------------------------------------------------------------
		#region [REQ_DUNGEON_MOVE](5300~)
		DungeonMove = 5300,					/* 단일 던전 이동 요청 */
		DungeonMove_BATTLE_ING = 5301,					/* 진행 중인 전투가 있음 */
		DungeonMove_INVEN_FULL = 5302,					/* 카드 인벤토리 꽉참 */
        DungeonMove_DAILY_DUNGEON_NOT_DAY = 5303,     /* 모험 오픈 시간이 아님 */
        DungeonMove_OUTPOST_DUNGEON_NOT_OPEN = 5304,  /* 원정대 오픈 시간이 아님 */
        DungeonMove_DUNGEON_TIMEOUT = 5305,            /* 재도전 불가능 시간 */
        DungeonMove_KI_NOT_ENOUGH = 5306,              /* 기 부족 */
        DungeonMove_INVALID_NOT_DUNGEON = 5307,        /* 던전이 아닌 몬스터 */
        DungeonMove_INVALID_NOT_ELEMENTAL = 5308,      /* 속성공격 아님 */
        /// <summary>
        /// The 5300 block holds three requests: DungeonMove (5300), DungeonMoveDiceStart (5309) and
        /// DungeonMoveDiceEnd (5318). Each is followed by its own results, so "value minus 5300"
        /// does not identify one request.
        /// </summary>
        DungeonMoveDiceStart = 5309,               /* 주사위 이동 시작 */
        /// <summary>
        /// The start request needs the dice state OtherStay.
        /// </summary>
        DungeonMoveDiceStart_INVALID_DICE_STATE = 5310,	/* 주사위 상태가 협동전 이동중(OtherStay) 상태가 아님 */
        DungeonMoveDiceStart_KI_NOT_ENOUGH = 5311,		/* 기 부족 */
        DungeonMoveDiceStart_INVALID_NOT_ELEMENTAL = 5312,		/* 속성공격 아님 */
        DungeonMoveDiceStart_BATTLE_ING = 5313,        /* 이미 배틀 진행중 */
        DungeonMoveDiceStart_DAILY_DUNGEON_NOT_DAY = 5314,     /* 모험 오픈 시간이 아님 */
        DungeonMoveDiceStart_OUTPOST_DUNGEON_NOT_OPEN = 5315,    /* 원정대 오픈 시간이 아님 */
        DungeonMoveDiceStart_DUNGEON_TIMEOUT = 5316,            /* 재도전 불가능 시간 */
        DungeonMoveDiceStart_INVALID_NOT_DUNGEON = 5317,        /* 던전이 아님 */
        DungeonMoveDiceEnd = 5318,                     /* 주사위 이동 끝남 */
        DungeonMoveDiceEnd_BATTLE_ING = 5319,          /* 진행 중인 전투가 있음 */
        /// <summary>
        /// The end request needs the dice state Ready or SyncingOther.
        /// </summary>
        DungeonMoveDiceEnd_INVALID_DICE_STATE = 5320,	/* 주사위 상태가 Ready나 SyncingOther상태가 아님 */
        DungeonMoveDiceEnd_INVALID_ROOM_NO = 5321,		/* 이동 방번호가 이상 */
        DungeonMoveDiceEnd_INVALID_NOT_DUNGEON = 5322,	/* 던전이 아님 */
		#endregion

		//------------------------------------------------------------------
		#region [REQ_LUCKY_BOX_OPEN](5400~)
		LuckyBoxOpen = 5400,                /* 랜덤박스 오픈하기 */
        /// <summary>
        /// Opening a lucky box needs a daily dungeon cleared first.
        /// </summary>
        LuckyBoxOpen_INVALID_NO_DUNGEON_CLEAR = 5401,  /* 일일 던전 클리어 못함 */
        LuckyBoxOpen_NOT_ENOUGH_KARMA = 5402,          /* 카르마 부족 */
        LuckyBoxOpen_NOT_ENOUGH_CASH = 5403,           /* 캐쉬 부족 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_GACHA_CATCH](5500~)
		GachaCatch = 5500,                  /* 카드 소환하기 */
        GachaCatch_FULL_INVEN = 5501,                  /* 카드인벤토리 다참 */
        GachaCatch_NOT_ENOUGH_CASH = 5502,             /* 비용 부족 */
        GachaCatch_NOT_ENOUGH_KARMA = 5503,            /* 비용 부족 */
        GachaCatch_NOT_ENOUGH_FAME = 5504,             /* 비용 부족 */
        GachaCatch_NOT_ENOUGH_ITEM = 5505,             /* 비용 부족 */
        /// <summary>
        /// The four cost results 5502 to 5505 share one comment but name different currencies or
        /// items. Keep them distinct when showing the reason.
        /// </summary>
        GachaCatch_TIME_OUT = 5506,                    /* 가챠 불가능 시간 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_QUEST_ADD](5600~)
		QuestAdd = 5600,                    /* 퀘스트 추가 */
        QuestAdd_Invalid_QuestID = 5601,               /* 잘못 입력된 QuestID */
        QuestAdd_Already_Inserted_QuestID = 5602,      /* 이미 진행중인 QuestID */
        QuestAdd_Already_Inserted_QuestCategory = 5603, /* 이미 진행중인 QuestCategory */
        QuestAdd_Invalid_Level = 5604,                 /* 레벨 부족 */
        QuestAdd_Invalid_DungeonID = 5605,             /* 필요한 던전 클리어 못함 */
        QuestAdd_Invalid_Before_QuestComplete = 5606,  /* 이전 퀘스트를 완료하지 못함 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_QUEST_UPDATE](5700~)
		QuestUpdate = 5700,                 /* 퀘스트 업데이트 */
        QuestUpdate_Invalid_QuestID = 5701,            /* 잘못 입력된 QuestID */
        QuestUpdate_Not_Added_QuestID = 5702,          /* 아직 추가되지 않은 QuestID */
        QuestUpdate_Invalid_Dungeon_Clear = 5703,      /* 해당 던전 클리어 못함 */
        QuestUpdate_Invalid_Monster_Clear = 5704,      /* 해당 몬스터 처치 못함 */
        QuestUpdate_Invalid_Achievement_Complete = 5705, /* 요구 업적 달성 못함 */
        QuestUpdate_Invalid_State = 5706,              /* 퀘스트 완료가 아닌 상태 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_QUEST_COMPLETE](5800~)
		QuestComplete = 5800,               /* 퀘스트 달성완료 */
        QuestComplete_Invalid_QuestID = 5801,          /* 잘못 입력된 QuestID */
        QuestComplete_Not_Added_QuestID = 5802,        /* 아직 추가되지 않은 QuestID */
        QuestComplete_Invalid_State = 5803,            /* 상태가 완료가 아님 */
        /// <summary>
        /// The CheckCount sent does not match the count required for completion.
        /// </summary>
        QuestComplete_Invalid_CheckCount = 5804,       /* 정상적인 It.CheckCount가 아님 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_MESSAGE_DELETE](6000~)
		MessageDelete = 6000,               /* 메시지 삭제 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_MESSAGE_READ](6100~)
		MessageRead = 6100,                 /* 메시지 읽은 날짜 갱신 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_MESSAGE_REWARD](6200~)
		MessageReward = 6200,               /* 메시지 보상 받기 */
        /// <summary>
        /// Reward collection is refused when the card inventory is already full before collection.
        /// </summary>
        MessageReward_FULL_CARD_INVEN = 6201,          /* 보상 수령 전 카드가 다찬 상태 */
        MessageReward_INVALID_DURATION_ITEM_COUNT = 6202, /* 기간제 아이템 1개 이상 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_MESSAGE_REWARD_ALL](6300~)
		MessageRewardAll = 6300,            /* 메시지 보상 모두 받기 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_MESSAGE_SEND](6400~)
		MessageSend = 6400,                 /* 메시지 보내기 */
        MessageSend_INVALID_NO_FRIEND = 6401,          /* 친구가 아님 */
        MessageSend_INVALID_MINE = 6402,               /* 자기 자신 */
        MessageSend_MAX_SEND_COUNT = 6403,             /* 보내기 한도 초과 */
        MessageSend_DB_GET_FAIL = 6404,                /* DB 조회 실패 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_COLLECTION_UPDATE](6450~)
		CollectionUpdate = 6450,            /* 컬렉션 업데이트 */
        CollectionUpdate_INVALID_COLLECTION_ID = 6451, /* 잘못 입력된 ColleectionID */
        CollectionUpdate_INVALID_CARD_ID = 6452,       /* 잘못 입력된 CardID */
        CollectionUpdate_INVALID_CHECKCOUNT = 6453,    /* 잘못 입력된 CheckCount */
        CollectionUpdate_ALREADY_CARDID = 6454,        /* 이미 존재하는 CardID */
        CollectionUpdate_NOT_CARDID = 6455,            /* 없는 CardID */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_COLLECTION_COMPLETE](6500~)
		CollectionComplete = 6500,          /* 컬렉션 달성 완료 */
        CollectionComplete_INVALID_COLLECTION_ID = 6501, /* 잘못 입력된 ColleectionID */
        CollectionComplete_NOT_ADDED_COLLECTION_ID = 6502, /* 추가가 안된 ColleectionID */
        CollectionComplete_INVALID_CHECKCOUNT = 6503,  /* 잘못 입력된 CheckCount */
        CollectionComplete_INVALID_STATE = 6504,       /* 완료 가능 상태가 아님 */
		#endregion


		//------------------------------------------------------------------
		#region [REQ_BATTLE_ENTER](6600~)
		BattleEnter = 6600,                 /* 몬스터 대전 시작 요청 */
		BattleEnter_INVEN_FULL = 6601,					/* 카드 인벤토리 꽉참 */
        BattleEnter_DAILY_DUNGEON_NOT_DAY = 6602,      /* 모험 오픈 시간이 아님 */
        BattleEnter_OUTPOST_DUNGEON_NOT_OPEN = 6603,   /* 원정대 오픈 시간이 아님 */
        BattleEnter_KI_NOT_ENOUGH = 6604,              /* 기 부족 */
        /// <summary>
        /// Returned when battle is not possible at this time; the existing note words it the other
        /// way round.
        /// </summary>
        BattleEnter_TIME_OUT = 6605,                   /* 전투 불가 시간이 아님 */
        BattleEnter_INVALID_NOT_BATTLE = 6606,         /* 던전이 아님 */
        BattleEnter_GUERRILLA_DUNGEON_NOT_DAY = 6607,    /* 게릴라 오픈 시간이 아님 */
        BattleEnter_GUERRILLA_ALREADY_CLEAR = 6608,    /* 게릴라 클리어 한 던전임 */
		#endregion

		//------------------------------------------------------------------
		#region [REQ_BATTLE_RESULT](6700~)
		BattleResult = 6700,				/* 몬스터 대전 종료 요청 */
        /// <summary>
        /// Sent when the player taps another dungeon during a battle, so the result no longer
        /// matches a current battle.
        /// </summary>
        BattleResult_INVALID_NOT_BATTLE = 6701,        /* 대전중 다른 던전을 누를 수 있음 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_BATTLE_HELP](6800~)
		BattleHelp = 6800,                  /* 도와주기 요청 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_BATTLE_REWARD](6900~)
		BattleReward = 6900,                /* 대전 보상 요청 */
		#endregion 

		//------------------------------------------------------------------
		#region [REQ_BATTLE_OUT](7000~)
		BattleOut = 7000,					/* 파티 대전 도중 퇴장 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_OUTPOST_DUNGEON_SEARCH](7100~)
		OutpostDungeonSearch = 7100,        /* 원정대 Idx 가져오기 */
        OutpostDungeonSearch_NOT_OPEN = 7101,          /* 원정대 오픈 시간이 아님 */
        OutpostDungeonSearch_INVALID_DUNGEON = 7102,   /* 원정대 Idx 가져옴 다시 시도 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_OUTPOST_RANK_SEARCH](7200~)
		OutpostRankSearch = 7200,           /* 원정대 Rank List */
        OutpostRankSearch_INVALID_RANK_COUNT = 7201,  /* 랭킹 가져옴 다시 시도 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_OUTPOST_MY_RANK](7300~)
		OutpostMyRank = 7300,               /* 원정대 내 랭킹 정보 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_ARENA_RANK_SEARCH](7400~)
		ArenaRankSearch = 7400,             /* 아레나 Rank List */
        ArenaRankSearch_INVALID_RANK_COUNT = 7401,     /* 랭킹 가져옴 다시 시도 */
		#endregion 

		//------------------------------------------------------------------

		#region [REQ_ARENA_MY_RANK](7500~)
		ArenaMyRank = 7500,                 /* 아레나 내 랭킹 정보 */
		#endregion 

		//------------------------------------------------------------------

		#region [ARENA_MATCHING_SEARCH](7600~)
		ArenaMatchingSearch = 7600,         /* 매칭 리스트 가져오기 */
		#endregion 

		//------------------------------------------------------------------
		#region [REQ_ARENA_BATTLE_ENCOUNTER](7700~)
		ArenaBattleEncounter = 7700,        /* 매칭 리스트에서 결정하기 */
        ArenaBattleEncounter_INVALID_MINE = 7701,      /* 자기 자신 */
        ArenaBattleEncounter_NOT_OPEN = 7702,          /* 오픈 시간 아님 */
        ArenaBattleEncounter_NOT_ENOUGH_KI = 7703,     /* 기 부족 */
        /// <summary>
        /// The opponent chosen from the match list is already matched.
        /// </summary>
        ArenaBattleEncounter_ALREADY_MATCHUP = 7704,   /* 이미 매칭된 상대 */
		#endregion

		//------------------------------------------------------------------
		#region [REQ_ARENA_BATTLE_ENTER](7800~)
		ArenaBattleEnter = 7800,            /* 대결 시작 */
        ArenaBattleEnter_NOT_OPEN = 7801,              /* 오픈 시간 아님 */
        ArenaBattleEnter_NOT_ENOUGH_KI = 7802,         /* 기 부족 */
        ArenaBattleEnter_NOT_BATTLE = 7803,            /* 대전 중이 아님 */
		#endregion

		//------------------------------------------------------------------
		#region [REQ_ARENA_BATTLE_RESULT](7900~)
		ArenaBattleResult = 7900,           /* 대결 종료 */
        ArenaBattleResult_INVALID_NOT_BATTLE = 7901,   /* 대전중이 아님 */
		#endregion

		//------------------------------------------------------------------
		#region [REQ_COUPON_USE](8000~)
		CouponUse = 8000,					/* 쿠폰 사용하기 */
		CouponUse_INVLID_SERIALNUMBER = 8001,					/* 쿠폰값 오류 */
		CouponUse_TIME_OUT = 8002,							/* 기간만료 */
        CouponUse_INVLID_MARKET = 8003,                /* 유효하지 않은 마켓입니다. */
        CouponUse_ALREADY_COUPON = 8004,               /* 이미 사용한 쿠폰입니다. */
        /// <summary>
        /// Only logged-in users may use coupons; the code name says ALREADY_USER.
        /// </summary>
        CouponUse_ALREADY_USER = 8005,                 /* 로그인한 유저만 쿠폰 사용 가능합니다. */
		#endregion 

		//------------------------------------------------------------------
		#region [REQ_SHOP_BUY](8050~)
		ShopBuy = 8050,						/* 아이템 구매 */
		ShopBuy_NOT_ENOUGH_CASH = 8051,					/* 재화 부족 */
		ShopBuy_NOT_ENOUGH_KARMA = 8052,					/* 재화 부족 */
		ShopBuy_NOT_ENOUGH_FAME = 8053,					/* 재화 부족 */
		ShopBuy_FULL_EXPANSION_CARD_INVEN = 8054,		/* 도보 카드 인벤 꽉참 */
		/// <summary>
		/// Daily (8055) and monthly (8056) purchase limits are separate results.
		/// </summary>
		ShopBuy_LIMIT_BUYCOUNT = 8055,					/* 일일 구매 제한 */
		ShopBuy_LIMIT_MONTH_BUYCOUNT = 8056,			/* 월간 구매 제한 */
		/// <summary>
		/// Deck slot 5 can be bought only once.
		/// </summary>
		ShopBuy_ALREADY_BUY_DECK_5 = 8057,				/* 카드 덱 슬롯 5 이미 구매 */
		#endregion 

		//------------------------------------------------------------------
		#region [REQ_EXCHANGE_MONEY](8100~)
		ExchangeMoney = 8100,					/* 화폐 구매 - 3회 제한 */
		ExchangeMoney_NOT_ENOUGH_CASH = 8101,					/* 재화 부족 */
		#endregion 

		//------------------------------------------------------------------
		#region [REQ_MARKET_BILLING_EXCHANGE_MONEY](8200~)
		MarketBillingExchangeMoney = 8200,   /* 마켓 결제상품 화폐로 수령 */
		#endregion

		//------------------------------------------------------------------
		#region [REQ_TROPHY_IS_TRAINING](8300~)
		TrophyIsTraining = 8300,           /* 트로피 수련 가능 여부 요청 */
		TrophyIsTraining_Invalid_Before_TrophyID = 8301,  /* 잘못된 이전 트로피 */
		TrophyIsTraining_Invalid_Next_TrophyID = 8302,    /* 잘못된 도전 트로피 */
		#endregion

		//------------------------------------------------------------------
		#region [REQ_ACHIEVEMENT_ADD](8400~)
		AchievementAdd = 8400,				/* 업적 추가 */
		AchievementAdd_Invalid_AchievementID = 8401,              /* 잘못 입력된 AchievementID */
		AchievementAdd_Already_Inserted_AchievementID = 8402,     /* 이미 진행중인 AchievementID */
		AchievementAdd_Invalid_Level = 8403,                      /* 레벨 부족 */
		AchievementAdd_Invalid_DungeonID = 8404,                  /* 필요한 던전 클리어 못함 */
		AchievementAdd_Invalid_Before_AchievementComplete = 8405, /* 이전 업적을 완료하지 못함 */
        #endregion 

		//------------------------------------------------------------------
		#region [REQ_ACHIEVEMENT_UPDATE](8500~)
		AchievementUpdate = 8500,           /* 업적 업데이트 */
		AchievementUpdate_Invalid_AchievementID = 8501,           /* 잘못 입력된 AchievementID */
		AchievementUpdate_Not_Added_AchievementID = 8502,         /* 아직 추가되지 않은 AchievementID */
		AchievementUpdate_Completed_AchievementID = 8503,         /* 완료된 AchievementID */
		AchievementUpdate_Invalid_Daily_AchievementID = 8504,     /* 잘못된 Daily AchievementID */
		#endregion 

		//------------------------------------------------------------------
		#region [REQ_ACHIEVEMENT_COMPLETE](8550~)
		AchievementComplete = 8550,         /* 업적 달성 완료 */
		AchievementComplete_Invalid_AchievementID = 8551,         /* 잘못 입력된 AchievementID */
		AchievementComplete_Not_Added_AchievementID = 8552,       /* 추가가 안된 AchievementID */
		AchievementComplete_Invalid_State = 8553,                 /* 상태가 완료가 아님 */
		AchievementComplete_Invalid_CheckCount = 8554,            /* 정상적인 It.CheckCount가 아님 */
        /// <summary>
        /// The title granted by the achievement cannot be worn.
        /// </summary>
        AchievementComplete_Invalid_TitleID = 8555,				/* 착용불가 타이틀 */
		#endregion 

		//------------------------------------------------------------------
		#region [🔽Server Response 사항(🔼NotificationUpdate)](8600~8999 : 범위 생성 된 연속된 번호 이어야 합니다.)
		RefreshGameConfig = 8600,			/* Game.GameConfig 강제 갱신 */
		RefreshCharacter = 8700,			/* Game.Character 강제 갱신 */
		RefreshCharacterRefMain = 8800,		/* Game.Character.RefMain 강제 갱신 */
		RefreshCharacterRefSub = 8900,		/* Game.Character.RefSub 강제 갱신 */
		/// <summary>
		/// At 9000 the refresh codes move into numbers later used by no request block. The next
		/// request block starts at 11000.
		/// </summary>
		RefreshCharacterRefTrophy = 9000,	/* Game.Character.RefTrophy 강제 갱신 */
		RefreshCharacterRefStat = 9100,		/* Game.Character.RefStat 강제 갱신 */
		RefreshCharacterRefDeck = 9200,		/* Game.Character.RefDeck 강제 갱신 */
		RefreshInventory = 9300,			/* Game.Inventory 강제 갱신 */
		RefreshItem = 9400,					/* Game.Item 강제 갱신 */
		RefreshFriend = 9500,				/* Game.Friend 강제 갱신 */
		RefreshFriendRequest = 9600,		/* Game.FriendRequest 강제 갱신 */
		RefreshFriendHelper = 9700,			/* Game.FriendHelper 강제 갱신 */
		RefreshDungeon = 9800,				/* Game.Dungeon 강제 갱신 */
		RefreshBattle = 9900,				/* Game.Battle 강제 갱신 */
		/// <summary>
		/// RefreshMessage is 10000.
		/// </summary>
		RefreshMessage = 10000,				/* Game.Message 강제 갱신 */
		RefreshMessageFriend = 10100,		/* Game.MessageFriend 강제 갱신 */
		RefreshCollection = 10200,			/* Game.Collection 강제 갱신 */
        RefreshDeleteCheck = 10300,         /* Game.DeleteCheck 강제 갱신 */
        RefreshTickerMessage = 10400,       /* Game.TickerMessage 강제 갱신 */
        RefreshShopDiscount = 10500,        /* Game.ShopDiscount 강제 갱신 */
        RefreshAchievement = 10600,			/* Game.Achievement 강제 갱신 */
        RefreshQuest = 10700,               /* Game.Quest 강제 갱신 */
        RefreshOutpost = 10800,				/* Game.Outpost 강제 갱신 */
        /// <summary>
        /// RefreshArena (10900) is the last refresh code. A new refresh target would take 11000,
        /// the value of ERR_NOT_LOGIN.
        /// </summary>
        RefreshArena = 10900,               /* Game.Arena 강제 갱신 */
		#endregion 

		//------------------------------------------------------------------
		#region [REQ_RAID ERR](11000~)
		ERR_NOT_LOGIN = 11000,				/* 로그인 되어 있지 않음 */
		ERR_NOT_SEARCH_RAID_SERVER = 11001,				/* 레이드 서버를 찾을 수 없음 */
		ERR_RAID_SERVER_FULL = 11002,					/* 레이드 서버가 Full */
		ERR_INVALID_SEARCH_RAID_SERVER = 11003,			/* 레이드서버 찾지 못함 다시 시도 */
		ERR_ALREADY_EXIST_ROOM = 11100,					/* 방이 이미 존재함 */
		ERR_NOT_OPEN_OUTPOST = 11101,					/* 원정 시간이 아님 */
		ERR_RAID_ROOM_FULL = 11200,						/* 레이드 방이 Full */
		ERR_NOT_FOUND_RAID_ROOM = 11300,				/* 레이드 방을 찾지 못함 */
		ERR_NOT_JOIN_THIS_RAID_ROOM = 11400,			/* 자신이 방을 만들지 않았음 */
		ERR_ALREAY_JOIN_THIS_ROOM = 11500,				/* 이미 입장된 방에 입장 */
		ERR_NOT_FOUND_RAID_SETTING = 11600,				/* 레이드 설정을 찾지 못함 */
		ERR_NOT_FRIEND_ROOM = 11700,					/* 방 리스트 정보가 친구 리스트에 없음 */
		ERR_NOT_FOUND_ITEM = 11800,						/* 원정대 신청서 아이템 */
		/// <summary>
		/// The house ID named in a raid join must be one the player owns.
		/// </summary>
		ERR_NOT_JOIN_RAID_ROOM_HOUSEID = 11900,			/* 보유하지 않은 칭호 */
		#endregion

		//-------------------------------------------------
		#region [REQ_DECK_NUM_CHANGE](12000~)
		DeckNumChange = 12000,              /* 덱넘버 변경하기 */
        DeckNumChange_INVALID_DECK = 12001,            /* 잘못된 카드슬롯 */
        DeckNumChange_INVALID_LEADERCARD = 12002,      /* 리더카드 AsalraPotion이 0이 아님 */
        DeckNumChange_INVALID_HOLY = 12003,            /* 수호 카드 AsalraPotion이 0이 아님 */
        DeckNumChange_INVALID_ELEMENT_CARD = 12004,    /* 속성카드 잘못됨 */
        /// <summary>
        /// A deck change is refused when a first-stage card is missing.
        /// </summary>
        DeckNumChange_INVALID_CARD = 12005,            /* 1단계 카드 누락 */
        DeckNumChange_INVALID_LEVEL = 12006,           /* 감옥 카드 */
		#endregion
	
		//-------------------------------------------------
		#region [REQ_BATTLE_AVOID](13000~)
		BattleAvoid = 13000,               /* 일일던전 등장 회피 */
        BattleAvoid_NOT_ENOUGH_CASH = 13001,           /* 캐쉬 부족 */
        BattleAvoid_NOT_ENOUGH_KARMA = 13002,          /* 카르마 부족 */
        BattleAvoid_NOT_ENOUGH_FAME = 13003,           /* 명예 포인트 부족 */
        BattleAvoid_INVALID_ITEM = 13004,              /* 인비지아이템 부족 */
        /// <summary>
        /// The invisibility item cannot be used on bosses (13005) or on elemental dungeons (13006).
        /// </summary>
        BattleAvoid_INVALID_BOSS = 13005,              /* 보스에는 인비지아이템 사용 불가능 함 */
        BattleAvoid_INVALID_DUNGEON_TYPE = 13006,      /* 속성던전에는 인비지아이템 사용 불가능 함 */
		#endregion
		
		//-------------------------------------------------
		#region [EVENT_LOG](13100~)
		EventLog = 13100,				/* 친구 추천 로그 기록 */
		/// <summary>
		/// The wording of the EventLog results does not follow their names. Rely on the numeric
		/// value when handling them.
		/// </summary>
		EventLog_INVALID_FRIEND = 13101,				/* 계약완료 업적을 갖는 친구방 */
		EventLog_INVALID_RECOMMEND_MINE = 13102,		/* 기록 중복 */
		EventLog_INVALID_RECOMMEND = 13103,				/* 계약완료 업적 없음 */
		EventLog_INVALID_RECOMMEND_LIMIT_LV = 13104,	/* 하루 추천 제한 */
		EventLog_INVALID_MAX_RECOMMEND = 13105,			/* 추천인 정보 재입력 */
		#endregion 

		//-------------------------------------------------
		#region [REQ_ASSIST_EMPLOY](13200~)
		AssistEmploy = 13200,				/* 도우미 고용 */
		AssistEmploy_INVALID_EMPLOY = 13201,			/* 이미 도우미 리스트에 있는 칭호 번호 */
		/// <summary>
		/// AssistEmploy_ALREADY_EMPLOY is the training-point limit, and INVALID_EMPLOY is the title
		/// already in the helper list.
		/// </summary>
		AssistEmploy_ALREADY_EMPLOY = 13202,			/* 육성 포인트 제한 */
		#endregion 

		//-------------------------------------------------
		#region [REQ_CRAFT](13300~)
		Craft = 13300,
		Craft_INVALID_TIME = 13301,
		Craft_INVALID_HOUSE_ID = 13302,
		Craft_INVALID_REMAIN_TIME = 13303,
		Craft_ALREADY_CRAFT = 13304,
		Craft_INVALID_RECEIVE_TIME = 13305,
		Craft_NOT_EXIST_DATA = 13306,
		Craft_NOT_ENOUGH_KARMA = 13307,
		Craft_NOT_ENOUGH_CASH = 13308,
		Craft_NOT_ENOUGH_FAME = 13309,
		Craft_NOT_ENOUGH_MATERIAL = 13310,
		Craft_INVALID_DECK = 13311,
		Craft_INVALID_CARD = 13312,
		Craft_INVALID_CARD_TYPE = 13313,
		Craft_INVALID_CARD_GRADE = 13314,
		Craft_INVALID_CARD_RANK = 13315,
		Craft_INVALID_CARD_LV = 13316,
		Craft_INVALID_INVEN_CARD = 13317,
		Craft_INVALID_SELECT_CARD = 13318,
		Craft_INVALID_CARD_DECK = 13319,
		Craft_INVALID_ITEM = 13320,
		Craft_INVALID_WIN_HOUSE = 13321,
		Craft_INVALID_LOSE_HOUSE = 13322,
		#endregion

		//-------------------------------------------------
		#region [REQ_REVIEW](13400~)
		Review = 13400,
		Review_INVALID_ALREADY = 13401,
		#endregion 

		//-------------------------------------------------
		#region [REQ_DORDERIA_BINGO](13500~)
		DorderiaBingo = 13500,
		DorderiaBingo_INVALID_AccountKey = 13501,
		DorderiaBingo_INVALID_Data = 13502,
		DorderiaBingo_INVALID_TIME_OUT = 13503,
		DorderiaBingo_EVENT_LOG_INVALID_AccountKey = 13504,
		DorderiaBingo_INVALID_REWARD = 13505,
		#endregion

		//-------------------------------------------------
		#region [REQ_CARD_EXTEND_TIMECARD](13600~)
		CardExtendTimeCard = 13600,               /* 카드 기간 연장 */
		CardExtendTimeCard_INVALID_NO_CARD = 13601,               /* 없는 카드 */
		CardExtendTimeCard_INVALID_DURATIONTYPE = 13602,          /* 지속시간 원본 카드가 아님 */
		/// <summary>
		/// A card can be extended at most twice. A third extension returns 13603.
		/// </summary>
		CardExtendTimeCard_INVALID_EXTENDCOUNT = 13603,            /* 카드의 연장 회수가 2를 초과 */
		CardExtendTimeCard_NOT_ENOUGH_CASH = 13604,             /* 비용 부족 */
		CardExtendTimeCard_NOT_ENOUGH_KARMA = 13605,            /* 비용 부족 */
		CardExtendTimeCard_NOT_ENOUGH_FAME = 13606,             /* 비용 부족 */
		#endregion
		/// <summary>
		/// Max is 13607, one past the last code (13606). New codes at or above 13607 would pass
		/// Max, so move it when adding them.
		/// </summary>
		Max = 13607,
	}
}
