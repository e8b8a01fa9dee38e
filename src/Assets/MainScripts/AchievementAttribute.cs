using UnityEngine;
using UnityEngine.UI;

namespace Assets.MainScripts
{
	/// <summary>
	/// One row of the achievements panel. Progress is shown again on every enable.
	/// </summary>
	public class AchievementAttribute : MonoBehaviour
	{
		public Text NameText;
		public Text ProgressText;
		public Text RewardText;
		private int _id = -1;

		public void Init(int id)
		{
			_id = id;
			OnEnable();
		}

		private void OnEnable()
		{
			if (_id < 0)
			{
				return;
			}

			var achiv = Singleton<GameData>.Instance.AchievemntsData.Achievements[_id];
			NameText.text = achiv.Name;
			ProgressText.text = string.Format("{0}/{1}", achiv.Progress, achiv.Cost);
			RewardText.text = achiv.Reward.ToString();
		}
	}
}
