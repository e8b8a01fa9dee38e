/*
 * Shows a reward popup. When it is closed, the stored reward is paid through GameManager.AddMoney
 * and then cleared.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.MainScripts
{
	public class PopupCongratulations : MonoBehaviour
	{
		public Text PopupText;
		public Text PopupRewardText;
		public Button CloseButton;

		private int _reward;

		private void OnEnable()
		{
			// The handler is re-registered on each enable so only one close handler is added at
			// runtime. SetText triggers this by activating the object.
			CloseButton.onClick.RemoveAllListeners();
			CloseButton.onClick.AddListener(() =>
			{
				gameObject.SetActive(false);
				Singleton<GameManager>.Instance.AddMoney(_reward);
				// Clearing after payment stops a later info-mode popup from paying this amount
				// again.
				_reward = 0;
			});
		}

		public void SetText(int reward, bool isInfo = true, string text = "Level-up!\nYour Reward:")
		{
			PopupText.text = text;
			if (!isInfo)
			{
				// In info mode nothing is stored, so closing pays nothing.
				_reward = reward;
			}
			PopupRewardText.text = reward.ToString();
			
			gameObject.SetActive(true);
		}
	}
}
