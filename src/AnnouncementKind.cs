/*
 * Announcement categories; Num is 3, the count of the kinds before it.
 */
using UnityEngine;

public enum AnnouncementKind
{
	Common,
	Activity,
	Gacha,
	Num,
}
