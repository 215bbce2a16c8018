/*
 * State contract for the card feeding flow, plus a state-entry hook.
 */
using UnityEngine;

public interface FeedCardState
{
    void AddIncressCard();
    void AddFeedCard();
    void StartFeedCard();

    void EnterStateWork();
}
