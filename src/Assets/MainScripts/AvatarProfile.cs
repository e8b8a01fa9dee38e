using UnityEngine;
using UnityEngine.UI;

namespace Assets.MainScripts
{
	/// <summary>
	/// One avatar of the profile panel. A click buys it with gold while it is not bought, and
	/// after that makes it the avatar in use.
	/// </summary>
	public class AvatarProfile : MonoBehaviour
	{
		public Image AvatarImage;
		public Text CostText;
		public Button AvatarButton;
		private int _id;

		public void Init(int id)
		{
			_id = id;
			var avatar = Singleton<GameData>.Instance.AvatarsData.Avatars[_id];
			AvatarImage.sprite = avatar.Avatar;
			CostText.text = avatar.IsBought ? string.Empty : avatar.Cost.ToString();

			AvatarButton.onClick.RemoveAllListeners();
			AvatarButton.onClick.AddListener(OnAvatarClick);
		}

		private void OnAvatarClick()
		{
			var avatar = Singleton<GameData>.Instance.AvatarsData.Avatars[_id];

			if (avatar.IsBought)
			{
				Singleton<GameData>.Instance.UsedAvatarId = _id;
				return;
			}

			if (Singleton<GameData>.Instance.Gold < avatar.Cost)
			{
				return;
			}

			Singleton<GameData>.Instance.Gold -= avatar.Cost;
			avatar.IsBought = true;
			Init(_id);
			GetComponentInParent<GuiProfile>().MoneyText.text = Singleton<GameData>.Instance.Gold.ToString();
		}
	}
}
