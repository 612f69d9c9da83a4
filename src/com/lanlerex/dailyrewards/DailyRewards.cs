using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.lanlerex.dailyrewards {
	/// <summary>
	/// Daily rewards: a day opens 24 hours after the last claim, the day after it, or day 1 again
	/// after the last day. The last claim is kept in PlayerPrefs.
	/// </summary>
	public class DailyRewards : MonoBehaviour {
		public static DailyRewards instance = null;

		/// <summary>
		/// Coins and shurikens of each day, day 1 first.
		/// </summary>
		public List<int> rewards = new List<int> { 100, 200, 300, 400, 500, 700, 1000 };
		public List<int> shurikenBonuses = new List<int> { 10, 20, 30, 40, 50, 70, 100 };

		/// <summary>
		/// The day that can be claimed now, 0 for none.
		/// </summary>
		public int availableReward;
		/// <summary>
		/// The last day claimed, 0 when nothing was.
		/// </summary>
		public int lastReward;
		public DateTime lastRewardTime;
		/// <summary>
		/// This component's clock: the time now when it starts, moved on by each frame's time.
		/// </summary>
		public DateTime timer;

		public delegate void OnClaimPrize(int day);
		public OnClaimPrize onClaimPrize;

		public delegate void OnPrizeAlreadyClaimed(int day);
		public OnPrizeAlreadyClaimed onPrizeAlreadyClaimed;

		private const string _lastRewardKey = "daily_last_reward";
		// Stored as DateTime ticks.
		private const string _lastRewardTimeKey = "daily_last_reward_time";

		void Awake()
		{
			if (instance == null) {
				instance = this;
			} else if (instance != this) {
				Destroy(gameObject);
			}

			timer = DateTime.Now;
			lastReward = PlayerPrefs.GetInt(_lastRewardKey, 0);
			string ticks = PlayerPrefs.GetString(_lastRewardTimeKey, string.Empty);
			lastRewardTime = (ticks == string.Empty) ? DateTime.MinValue : new DateTime(long.Parse(ticks));
		}

		void Update()
		{
			timer = timer.AddSeconds(Time.deltaTime);
		}

		public void CheckRewards()
		{
			if (lastReward == 0) {
				availableReward = 1;
			} else if ((timer - lastRewardTime).TotalHours >= 24) {
				availableReward = (lastReward >= rewards.Count) ? 1 : lastReward + 1;
			} else {
				availableReward = 0;
			}
		}

		public void ClaimPrize(int day)
		{
			if (day > 0 && day == availableReward) {
				Config.addCoin(rewards[day - 1]);
				WeaponManager.instance.addNumberOfShuriken(shurikenBonuses[day - 1]);

				lastReward = day;
				lastRewardTime = timer;
				PlayerPrefs.SetInt(_lastRewardKey, lastReward);
				PlayerPrefs.SetString(_lastRewardTimeKey, lastRewardTime.Ticks.ToString());
				availableReward = 0;

				if (onClaimPrize != null) {
					onClaimPrize(day);
				}
			} else if (onPrizeAlreadyClaimed != null) {
				onPrizeAlreadyClaimed(day);
			}
		}

		/// <summary>
		/// Forgets every claim, saved ones too.
		/// </summary>
		public void Reset()
		{
			lastReward = 0;
			lastRewardTime = DateTime.MinValue;
			PlayerPrefs.SetInt(_lastRewardKey, 0);
			PlayerPrefs.SetString(_lastRewardTimeKey, string.Empty);
		}
	}
}
