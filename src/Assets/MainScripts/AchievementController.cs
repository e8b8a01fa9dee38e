using Assets.MainScripts.Data;

namespace Assets.MainScripts
{
	/// <summary>
	/// Persistent achievement tracker. Each call advances every unfinished achievement of the
	/// given type by one; one that reaches its goal pays its reward and shows the popup.
	/// </summary>
	public class AchievementController : Singleton<AchievementController>
	{
		public void CheckAchiv(AchievementType type)
		{
			foreach (var achiv in Singleton<GameData>.Instance.AchievemntsData.Achievements)
			{
				if (achiv.Type != type || achiv.IsGetting)
				{
					continue;
				}

				achiv.Progress++;

				if (achiv.Progress < achiv.Cost)
				{
					continue;
				}

				achiv.IsGetting = true;
				Singleton<GameManager>.Instance.AddMoney(achiv.Reward);
				Singleton<GameManager>.Instance.Congratulation(achiv.Reward);
			}
		}
	}
}
