using UnityEngine;

using Game;

namespace Game
{
	/// <summary>
	/// undefined is -1, so Success is 0.
	/// </summary>
	public enum InviteResult
	{
		undefined = -1,

		// success
		Success,

		/// <summary>
		/// The invitee receive too many invitation.
		/// </summary>
		InviteeTooManyInvitation,

		/// <summary>
		/// too many invites to make friend this player.
		/// </summary>
		InviterTooManyInvitation,
		
		/// <summary>
		/// is a friend.
		/// </summary>
		IsFriend,

		/// <summary>
		/// the player's friend list is full.
		/// </summary>
		InviteeTooManyFriend,

		/// <summary>
		/// my friend list is full.
		/// </summary>
		InviterTooManyFriend,

		/// <summary>
		/// invite failed.
		/// </summary>
		Failed,
	}

	/// <summary>
	/// Reply outcomes; undefined is -1 and Success is 0.
	/// </summary>
	public enum ReplyResult
	{
		undefined = -1,

		// success
		Success,

	    /// <summary>
	    /// my friend list is full.
	    /// </summary>
	    InviteeFriendTooMany,

	    /// <summary>
	    /// my friend list is full.
	    /// </summary>
	    InviterFriendTooMany,
	    
	    /// <summary>
	    /// reply failed.
	    /// </summary>
	    Failed,
	}
}
