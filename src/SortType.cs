/*
 * Sort keys, numbered 0 to 10 in declaration order.
 */
using UnityEngine;

public enum SortType
{
	HP,
	SP,
	STR,
	INT,
	LeadingValue,
	Camp,
	General,
	Equipment,
	Rank,
	GotTime,
	LV,
}
