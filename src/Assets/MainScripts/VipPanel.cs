/*
 * Each time the VIP panel is enabled, it rewires its close button and shows the player's current
 * VIP name and image from GameData.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.MainScripts
{
	public class VipPanel : MonoBehaviour
	{
		public Image CurrentVipImage;
		public Text CurrentVipText;

		public Button CloseButton;
		private void OnEnable()
		{
			CloseButton.onClick.RemoveAllListeners();
			CloseButton.onClick.AddListener(() =>
			{
				gameObject.SetActive(false);
			});

			// With no VIP level (-1), only the text changes, to None; the image keeps whatever
			// sprite it had.
			if (Singleton<GameData>.Instance.CurrentVip == -1)
			{
				CurrentVipText.text = "None";
			}
			else
			{
				CurrentVipText.text = Singleton<GameData>.Instance.VipPlayerData.LevelPlayer[Singleton<GameData>.Instance.CurrentVip].Name;
				CurrentVipImage.sprite = Singleton<GameData>.Instance.VipPlayerData.LevelPlayer[Singleton<GameData>.Instance.CurrentVip].ImageVip;
			}
			
		}
	}
}
