/*
 * Login method kinds; Undefined is -1, so Inner starts at 0.
 */
using UnityEngine;

public enum LoginKind
{
	Undefined = -1,
	Inner,
	Guest,
	pelvoNo,
	FB,
	UC,
	Weibo,
	Baidu,
}
