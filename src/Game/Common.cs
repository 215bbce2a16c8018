using System;
using UnityEngine;
using Game;

/// <summary>
/// OK is 0; every other value is a failure.
/// </summary>
public enum ErrorCode
{
    OK,                     // 성공
    Session,                // 세션 키가 틀림
    Version,                // 버전 정보가 틀림
    Logical,                // 논리적 오류
    Unknown,                // 알 수 없음
    Network,                // 네트워크 오류
};

namespace Game
{
	public struct Common
	{
		/// <summary>
		/// Fixed slot limits; a card group of 7 splits into 3 general slots and 4 equipment slots,
		/// and these limits must stay in line with the server.
		/// </summary>
		public const int 				MaxCardGroupMemberNum 		= 7; // CARD_GROUP_MEMBER_SIZE;
		public const int				MaxGeneralCardNum 			= 3; // CARD_GROUP_SPARTAN_SIZE;
		public const int				MaxEquipmentCardNum 		= 4; // CARD_GROUP_WEAPON_SIZE;
		public const int 				MaxCardGroupNum 			= 6; // CARD_GROUP_DECK_SIZE;
		public const int 				MaxLevelCardGroupNum 		= 5;
		public const int				MaxFeedCardNum				= 6; // FEED_CARD_MATERIAL_SIZE
		public const int				MaxSaleCardNum				= 10; // SELL_MATERIAL_SIZE;
		public const int				MaxCardMaterialNum			= 6; // CARD_GROWTH_MATERIAL_SIZE;
		public const int				MaxUpdateCardPropertyNum	= 25; // PROPERTY_NUM
	};

}
