/*
 * Card availability flag: Normal is 0 and Disable is 1.
 */
using UnityEngine;

public enum CardEnable
{
    Normal = 0,
    Disable
}
