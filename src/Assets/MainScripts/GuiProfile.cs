/*
 * Fills the profile panel from GameData each time the panel is enabled and again whenever a new
 * avatar is chosen. The edited name is written back into GameData, and GameData is saved when the
 * panel is closed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.MainScripts
{
	public class GuiProfile : MonoBehaviour
	{
		public InputField Name;
		public InputField LastName;
		public Image Avatar;

		public Text MoneyText;
		public Text VipLvlText;
		public Text CurrentExpText;
		public Text RankText;

		public Button CloseButton;

		public InputField InputName;

		public AvatarProfile[] AvatarProfiles;
		
		// Use this for initialization
		private void Start()
		{
			Singleton<GameData>.Instance.UseNewAvatarAction += UseNewAvatar;

			CloseButton.onClick.RemoveAllListeners();
			CloseButton.onClick.AddListener(() =>
			{
				gameObject.SetActive(false);
				// Saving here persists a name committed through InputName while the panel was
				// open.
				Singleton<GameData>.Instance.Save();
			});

			InputName.onEndEdit.RemoveAllListeners();
			InputName.onEndEdit.AddListener((value) =>
			{
				Singleton<GameData>.Instance.Name = InputName.text;
			});
		}

		private void OnEnable()
		{
		   UseNewAvatar();
		}

		private void OnDestroy()
		{
			Singleton<GameData>.Instance.UseNewAvatarAction -= UseNewAvatar;
		}

		private void UseNewAvatar()
		{
			Name.text = Singleton<GameData>.Instance.Name;

			LastName.text = Singleton<GameData>.Instance.LastName;

			Avatar.sprite = Singleton<GameData>.Instance.AvatarsData.Avatars[Singleton<GameData>.Instance.UsedAvatarId].Avatar;

			MoneyText.text = Singleton<GameData>.Instance.Gold.ToString();

			// A CurrentVip of -1 means no VIP level; any other value indexes VipPlayerData.
			if (Singleton<GameData>.Instance.CurrentVip == -1)
			{
				VipLvlText.text = "None";
			}
			else
			{
				VipLvlText.text = Singleton<GameData>.Instance.VipPlayerData
					.LevelPlayer[Singleton<GameData>.Instance.CurrentVip].Name;
			}

			// Shows the one-based level number, not the experience points.
			CurrentExpText.text = (Singleton<GameData>.Instance.CurrentLvl + 1).ToString();

			RankText.text = Singleton<GameData>.Instance.LevelPlayerData
				.LevelPlayer[Singleton<GameData>.Instance.CurrentLvl].Rank;

			// Every avatar entry is re-initialised with its index on each refresh.
			for (int i = 0; i < AvatarProfiles.Length; i++)
			{
				AvatarProfiles[i].Init(i);
			}
		}
	}
}
