using Game;

/// <summary>
/// The daily reward page. The page itself is not in this program (its push is logged as a missing
/// page); only whether today's reward is still to be taken is.
/// </summary>
public abstract class DailyRewardPage : UIPageManager.UIPage
{
	/// <summary>Today's daily reward is not taken yet.</summary>
	public static bool Expired {
		get { return !GameApp.Instance.ActivityData.ReceivedActivityRewards.Contains("dailyReward"); }
	}
}
