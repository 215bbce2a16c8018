/// <summary>
/// Names for the IDs of the main string table (Resources/Data/Strings) that the screens show.
/// </summary>
public class StringDefine
{
	public enum ID
	{
		UIReturn = 5000011,

		UIArenaGroup = 5001501,
		UIArenaGroupTitle_1 = 5001502,
		UIArenaGroupTitle_2 = 5001503,
		GroupLeaderCard = 5001504,
		EquipmentCard = 5001505,
		/// <summary>"Edit team"; the ID after it is the reset button's label.</summary>
		ArenaGroup1 = 5001506,

		UIEventState = 5001511,
		UIArenaHistory = 5001512,
		ArenaRank = 5001513,
		ArenaContinuousStreak = 5001514,
		ArenaHistoryMaxWinning = 5001515,
		UIArenaNoRank = 5001516,
		ArenaHistoryRank = 5001517,
		ArenaHistoryScore = 5001518,
		ArenaHistoryNextDesignation = 5001519,
		ArenaHistoryMyHonour = 5001525,
		ArenaHistoryMaxHonour = 5001526,

		CardValueHealth = 5001531,
		CardValueAttack = 5001532,
		CardValueSkill = 5001533,
		CardValueInt = 5001534,

		Messagebox_NoEvent = 5001588,
	}
}
