using UnityEngine;
using UnityEngine.UI;

namespace com.lanlerex.dailyrewards {
	/// <summary>
	/// Sample usage script for the Daily Rewards component
	/// </summary>
	public class DailyRewardsInterface : MonoBehaviour {
		/// <summary>
		/// 3 Rewards objects to demonstrate UI behaviour in the sample scene
		/// </summary>
		public DailyRewardUI[] dailyRewards;

		/// <summary>
		/// UI panel to be shown when a user successfully claims a reward
		/// </summary>
		public GameObject panelReward;

		/// <summary>
		/// Text displayed in the reward panel with indication on how much was earned
		/// </summary>
		public UnityEngine.UI.Text txtReward;

		/// <summary>
		/// Claim button, only available when a reward can be claimed
		/// </summary>
		public UnityEngine.UI.Button btnClaim;

		/// <summary>
		/// Label showing how long until the next reward can be claimed, only shown when a reward cannot be claimed
		/// </summary>
		public UnityEngine.UI.Text txtTimeDue;

		/// <summary>
		/// Subscribes to necessary events and refreshes UI
		/// </summary>
		void Start()
		{
			// Rewards are checked before subscribing and drawing, so the first UpdateUI shows the
			// current state.
			DailyRewards.instance.CheckRewards();

			DailyRewards.instance.onClaimPrize += OnClaimPrize;
			DailyRewards.instance.onPrizeAlreadyClaimed += OnPrizeAlreadyClaimed;

			UpdateUI();
		}

		/// <summary>
		/// Unsubscribe from events
		/// </summary>
		void OnDestroy() 
		{
			DailyRewards.instance.onClaimPrize -= OnClaimPrize;
			DailyRewards.instance.onPrizeAlreadyClaimed -= OnPrizeAlreadyClaimed;
		}

		/// <summary>
		/// Claim the prize, refresh UI
		/// </summary>
		public void OnClaimClick()
		{
			// The UI is refreshed after claiming so the claimed day is marked at once.
			DailyRewards.instance.ClaimPrize(DailyRewards.instance.availableReward);
			UpdateUI();
			TitleCanvasHandler.instance.sendDailyRewardNotification();
		}

		/// <summary>
		/// Refresh the various elements of the UI using data from the Daily Rewards component to dictate how it should look like
		/// </summary>
		public void UpdateUI()
		{
			bool anyAvailable = false;

			// Days are 1-based, so index i is day i + 1. dailyRewards and shurikenBonuses need at
			// least as many entries as rewards.
			for (int i=0; i<DailyRewards.instance.rewards.Count; i++)
			{
				int reward = DailyRewards.instance.rewards[i];
				int day = i + 1;

				dailyRewards[i].day = day;
				dailyRewards[i].reward = reward;
				dailyRewards[i].rewardWeapon = DailyRewards.instance.shurikenBonuses[i];
				dailyRewards[i].isAvailable = day == DailyRewards.instance.availableReward;
				// Every day up to and including lastReward is shown as claimed.
				dailyRewards[i].isClaimed = day <= DailyRewards.instance.lastReward;

				if (dailyRewards[i].isAvailable) anyAvailable = true;

				dailyRewards[i].Refresh();
			}

			// The claim button and the countdown label are never shown together.
			btnClaim.gameObject.SetActive(anyAvailable);
			txtTimeDue.gameObject.SetActive(!anyAvailable);
		}

		/// <summary>
		/// Have to do a bit of tweaking because of a bug in Unity
		/// If a negative timespan is passed to the string format construction
		/// it will add 24 hours to it. For example, if time is -32, it would
		/// show 23hrs 31mins 28seconds. Therefore we need to manually add 24
		/// hours to the resulting timestamp ourselves.
		/// </summary>
		void Update()
		{
			if (txtTimeDue.IsActive()) {
				// Time left is lastRewardTime plus 24 hours minus timer. Example: last claim at
				// 10:00 and timer at 20:30 leaves 13:30:00.
				System.TimeSpan timeDue = (DailyRewards.instance.lastRewardTime - DailyRewards.instance.timer).Add(new System.TimeSpan(24, 0, 0));

				if (timeDue.TotalSeconds <= 0) {
					// Once the wait is over, rewards are checked again so the claim button comes
					// back without a restart.
					DailyRewards.instance.CheckRewards();
					UpdateUI();
				}
				else {
					string timeDueStr = string.Format("{0:D2}:{1:D2}:{2:D2}", timeDue.Hours, timeDue.Minutes, timeDue.Seconds);
					txtTimeDue.text = "Return in " + timeDueStr + " To claim your rewards";
				}
			}
		}


		/// <summary>
		/// Response to a reward being claimed, shows the UI panel to the user showing the prize they won
		/// </summary>
		/// <param name="day">Day.</param>
		void OnClaimPrize(int day)
		{
			panelReward.SetActive(true);
			// day is 1-based, hence the day - 1 index into both lists.
			txtReward.text = "You got " + DailyRewards.instance.rewards[day - 1] + " coins and " + DailyRewards.instance.shurikenBonuses [day - 1] + " shurikens";

			SoundManager.instance.playCatchedDiamond ();
		}

		/// <summary>
		/// Response to a reward already being claimed (shouldn't happen since buttons should be disabled)
		/// </summary>
		/// <param name="day">Day.</param>
		void OnPrizeAlreadyClaimed(int day)
		{
		}

		/// <summary>
		/// Close the earned rewards panel
		/// </summary>
		public void OnCloseRewardsClick()
		{
			panelReward.SetActive(false);

			SoundManager.instance.playTouch ();
		}


		#region Debugging Buttons

		/// <summary>
		/// Debug response to a reset button
		/// </summary>
		public void OnResetClick()
		{
			DailyRewards.instance.Reset();
			// Setting lastRewardTime to MinValue makes the 24-hour wait already over, so a reward
			// is due at once.
			DailyRewards.instance.lastRewardTime = System.DateTime.MinValue;
			DailyRewards.instance.CheckRewards();

			UpdateUI();
		}

		/// <summary>
		/// Debug response to the advance day button
		/// </summary>
		public void OnAdvanceDayClick()
		{
			// Only the component's timer moves forward; the device clock is untouched.
			DailyRewards.instance.timer = DailyRewards.instance.timer.AddDays(1);
			DailyRewards.instance.CheckRewards();

			UpdateUI();
		}

		/// <summary>
		/// Debug response to the advance hour button
		/// </summary>
		public void OnAdvanceHourClick()
		{
			DailyRewards.instance.timer = DailyRewards.instance.timer.AddHours(1);
			DailyRewards.instance.CheckRewards();

			UpdateUI();
		}

		#endregion

		public void ClickCloseMe() {
			AdmobAds.instance.hideBanner ();

			SoundManager.instance.playTouch ();
			this.gameObject.SetActive (false);
		}
	}
}
