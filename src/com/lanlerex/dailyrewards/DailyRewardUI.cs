using UnityEngine;
using UnityEngine.UI;

namespace com.lanlerex.dailyrewards {
	/// <summary>
	/// One day of the daily rewards panel. DailyRewardsInterface fills the fields, then calls Refresh.
	/// </summary>
	public class DailyRewardUI : MonoBehaviour {
		public Text txtDay, txtReward, txtRewardWeapon;
		public GameObject imgClaimed, imgAvailable;

		public int day;
		public int reward;
		public int rewardWeapon;
		public bool isAvailable;
		public bool isClaimed;

		/// <summary>
		/// A day of a new round can be both available and claimed in the last round; available wins.
		/// </summary>
		public void Refresh()
		{
			txtDay.text = "DAY " + day;
			txtReward.text = reward.ToString();
			txtRewardWeapon.text = rewardWeapon.ToString();
			imgAvailable.SetActive(isAvailable);
			imgClaimed.SetActive(isClaimed && !isAvailable);
		}
	}
}
