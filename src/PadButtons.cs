/*
 * Six pad button ids, numbered 0 to 5 in order.
 */
using UnityEngine;

public enum PadButtons
{
    PAD_BUTTON_1,
    PAD_BUTTON_2,
    PAD_BUTTON_3,
    PAD_BUTTON_4,
    PAD_BUTTON_5,
    PAD_BUTTON_6,
}
