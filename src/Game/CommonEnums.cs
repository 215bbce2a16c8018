/*
 * Shared game enums: drop, reward and attachment kinds, result codes for server actions, level and
 * card states, product, platform, payment and operator kinds, and gacha and contact types. Most
 * values are implicit, so inserting a member renumbers every member after it. Several enums end in
 * a MaxNum, Num or Total member whose value counts the members from zero up to it.
 */
using UnityEngine;

namespace Game
{
	public enum DropKind
	{
		Nothing,
		Card,
		SilverChest,
		CardGroup,
		
		/// <summary>
		/// MaxNum is 4, the number of drop kinds before it.
		/// </summary>
		MaxNum
	};
	
	public enum RewardKind
	{
		Nothing,
		GoldCoin,
		SilverCoin,
		RecoveringStamina,
		
		/// <summary>
		/// MaxNum is 4, counting Nothing.
		/// </summary>
		MaxNum
	};
		
	public enum AttachmentKind
	{
		None,
		Card,
		FriendshipValue,
		SilverCoin,
		GoldCoin,
		HonorValue,

		/// <summary>
		/// Num is 6, counting None.
		/// </summary>
		Num
	};
	
	public enum AttachmentResult
	{
        OK,
        OtherFault,
        NotExist,
        AlreadyGot,
        CardAlbumFull
    };
	
    public enum EnterLevelResult
    {
        OK,
        UnknownFault,
        FailedToSaveDB,
        AlreadyIn,
        NotFound,
        NotEnoughStamina,
        LevelGroupClearRequired,
        PlayerLvRequired,
        CardAlbumFull,
        LevelClearRequired
    };
	
    public enum LeaveLevelResult
    {
        OK,
        Unknown,
        Mismatch
    };
	
    public enum FormCardGroupResult
    {
        OK,
        Unknown,
        NotEnoughtLeadingValue,
    };

    public enum FeedCardResult
    {
        OK,
        ChargeFailed,
        Error,
    };

    public enum CardRankupResult
    {
        OK,
        AlbumFull,
        ChargeFailed,
        MaxLevelRequired,
        Error,
    };

    public enum SellCardResult
    {
        OK,
        Failed
    };
	
    public enum LevelStatus
    {
        Disabled,
        Locked,
        Enabled
    };
	
    public enum LevelGroupLimit
    {
        NoLimit,
        LevelGroupCompleted,
        PlayerLevelRequired,
        /// <summary>
        /// LevelGroupLimit_MaxNum is 3, and ActivityRequired (4) and LevelCompleted (5) come after
        /// it, so its value counts only the first three members.
        /// </summary>
        LevelGroupLimit_MaxNum,
		ActivityRequired,
        LevelCompleted,
    };
    
	
    public enum CardType
    {
        /// <summary>
        /// None is -1, so General starts at 0 and Num is 2, the number of card types from 0 up.
        /// </summary>
        None = -1,
		General,
		Equipment,
		
		Num
    };
    
	public enum LevelDropKind
    {
        Mob,
        Chest,
        RandomMob,
		
		/// <summary>
		/// Num is 3, the number of drop kinds before it.
		/// </summary>
		Num
    };
    
	public enum ActivityType
    {
		Reserved,
        LevelCardDrop,
        LevelExp,
        LevelMoney,
        LevelStaminaCost,
        LevelGroup,
        Gacha,
		CardExp,
		CardSkill,
		CardSalePrice,
		CardFeedFee,
		CardRankupFee,
		LevelDropData,
		
		PVPHonorValue,
		PVPScore,
        /// <summary>
        /// Num is 15, counting Reserved at 0.
        /// </summary>
        Num
    };
	
	public enum OpenType
	{
		NoLimit,
		ForeLevelRequired
	}
	
	public enum ProductType
	{
		None, // not used, only validation.
		
		ExtendCardCapacity, // += album.inc_capacity (initial 30).
		ExtendFriendNum,	// += friend.inc_capacity (initial 25).
		RecoverAllStamina,	// set stamina value to profile.stamina_max.
		Revive,				// revive current level.
		RecoverAllVitality, // set vitality to vitality max

		/// <summary>
		/// MaxNum is 6, counting None.
		/// </summary>
		MaxNum,
	}
	
	public enum PlatformKind
	{
		None,
		iOS,
		GooglePlay,
		Hami,
        Tstore,
        UC,
        Baidu,
	}
	
	public enum PaymentKind
	{
		None,
		AppStore,
		Google,
		Hami,
		TWM,
		Gateway,
		Tstore,
        UC,
        Baidu,
        /// <summary>
        /// Total is 9, counting None.
        /// </summary>
        Total
	}
	
	public enum OperatorKind
	{
		None,
		QualeZa,
		DorreNix,
		UnityGame,
		Baidu,
		Global,
	}
	
	public enum GachaType
	{
		Friendship,
		General,
		Equipment,
		Newbie,
		Honor
	}
	
	public enum ContactType
	{
		/// <summary>
		/// undefined is -1, so All stays 0 and the other contact types follow from 1.
		/// </summary>
		undefined = -1,

		/// <summary>
		/// all
		/// </summary>
		All = 0,

		/// <summary>
		/// my friend
		/// </summary>
		Friend,

		/// <summary>
		/// other player who invited me
		/// </summary>
		Inviter,

		/// <summary>
		/// other player who invited by me
		/// </summary>
		Invitee,

		/// <summary>
		/// all, except friend
		/// </summary>
		Stranger,
	};
	
	public enum PromoCodeRedeemKind
	{
		OK,
		NotFound,
		Expired,
		Exhausted,
		Redeemed,
		Unknown,
		PlayerNotFound,
		InvalidInput,
		VerfyError,
		CodeAlreadyUse,
		NotMailTitle,
		NotMailInfo,
	}

	public enum PurchaseProductResult
	{
		OK,
		MaxCapacity,
		NotEnoughtCoin,
		Error,
		Duplicated,
	}

	public enum PurchaseMoneyResult
	{
		OK,
		MaxCapacity,
		NotEnoughtCoin,
		Error,
	}
}
