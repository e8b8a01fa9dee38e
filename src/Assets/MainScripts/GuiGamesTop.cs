/*
 * Keeps a single top bar for the game screens. It starts hidden and survives scene loads through
 * Singleton, and the menu shows or hides it through Instance. When it is first shown, Start wires
 * its buttons, fills level, rank, experience, gold and avatar, and subscribes lambdas to GameData
 * events so that gold, experience, level-ups and avatar changes refresh it. The exit popup pauses
 * the game through Time.timeScale while it is open.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.MainScripts
{
	public class GuiGamesTop : Singleton<GuiGamesTop>
	{
		[Header("Game Top")]
		public Button ExitButton;
		public Button VipGameButton;
		public Button ProfileGameButton;
		public Text CurrentLvlGameText;
		public Text CurrentRankGameText;
		public Slider ExpGameSlider;
		public Text MoneyGameText;
		public Button AchivMainButton;
		public Image AvatarImage;

		[Header("Vips")]
		public VipState[] VipStates;

		[Header("Achivs")]
		public AchievementAttribute[] Achivs;

		[Header("Panels")]
		public GameObject PanelProfile;
		public GameObject PanelVip;
		public GameObject PanelPopup;
		public PopupCongratulations PanelRewardPopup;
		public GameObject AchievementsPanel;
		public PopupInfo PanelInfo;

		[Header("Buttons")]
		public Button VipCloseButton;
		public Button ExitToLobbyButton;
		public Button ResumeButton;
		public Button CloseAchivButton;

		private void Awake()
		{
			// The base call registers this object as Instance before it is hidden, so other code
			// can still reach it while it is inactive. Start runs only once the object is first
			// activated.
			base.Awake();
			gameObject.SetActive(false);
		}

		// Use this for initialization
		public void Start()
		{

			ExitButton.onClick.RemoveAllListeners();
			ExitButton.onClick.AddListener(() =>
			{
				SetActiveExitLobby(true);
			});

			ProfileGameButton.onClick.RemoveAllListeners();
			ProfileGameButton.onClick.AddListener(() =>
			{
				PanelProfile.SetActive(true);
			});

			VipGameButton.onClick.RemoveAllListeners();
			VipGameButton.onClick.AddListener(() =>
			{
				PanelVip.SetActive(true);
			});

			MoneyGameText.text = string.Format(System.Globalization.CultureInfo.CreateSpecificCulture("el-GR"), "{0:0,0}",
				Singleton<GameData>.Instance.Gold);

			Singleton<GameData>.Instance.GoldChanged += () =>
			{
				MoneyGameText.text = string.Format(System.Globalization.CultureInfo.CreateSpecificCulture("el-GR"),
					"{0:0,0}", Singleton<GameData>.Instance.Gold);
			};

			Singleton<GameData>.Instance.ExpChanged += () =>
			{
				ExpGameSlider.value = (float)Singleton<GameData>.Instance.Exp /
									  Singleton<GameData>.Instance.LevelPlayerData.LevelPlayer[
										  Singleton<GameData>.Instance.CurrentLvl + 1].Cost;
			};

			// On level-up the header is refreshed first. The reward of the new CurrentLvl entry is
			// then shown with isInfo false, so PopupCongratulations pays it when the popup is
			// closed.
			Singleton<GameData>.Instance.LevelUpAction += () =>
			{
				StatePlayerGame();

				PanelRewardPopup.SetText(Singleton<GameData>.Instance.LevelPlayerData.LevelPlayer[Singleton<GameData>.Instance.CurrentLvl].Reward, false);
			};

			StatePlayerGame();

			if (VipStates != null)
			{
				for (int i = 0; i < VipStates.Length; i++)
				{
					VipStates[i].Init(i);
				}
			}

			if (Achivs != null)
			{
				for (int i = 0; i < Achivs.Length; i++)
				{
					Achivs[i].Init(i);
				}
			}

			// Resume closes the popup and unpauses the game.
			ResumeButton.onClick.RemoveAllListeners();
			ResumeButton.onClick.AddListener(() =>
			{
				SetActiveExitLobby(false);
			});

			ExitToLobbyButton.onClick.RemoveAllListeners();
			ExitToLobbyButton.onClick.AddListener(() =>
			{
				// Unpausing before LoadMenu keeps the menu scene from starting with timeScale
				// still at 0.
				SetActiveExitLobby(false);

				Singleton<GameData>.Instance.Save();

				// The Unity object test skips loading when no GameManager instance exists.
				if (Singleton<GameManager>.Instance)
					Singleton<GameManager>.Instance.LoadMenu();
			});

			VipCloseButton.onClick.RemoveAllListeners();
			VipCloseButton.onClick.AddListener(() =>
			{
				PanelVip.SetActive(false);
			});
			
			AchivMainButton.onClick.RemoveAllListeners();
			AchivMainButton.onClick.AddListener(() =>
			{
				AchievementsPanel.SetActive(true);
			});
			
			CloseAchivButton.onClick.RemoveAllListeners();
			CloseAchivButton.onClick.AddListener(() =>
			{
				AchievementsPanel.SetActive(false);
			});

			AvatarImage.sprite = Singleton<GameData>.Instance.AvatarsData.Avatars[Singleton<GameData>.Instance.UsedAvatarId].Avatar;

			Singleton<GameData>.Instance.UseNewAvatarAction += () =>
			{
				AvatarImage.sprite = Singleton<GameData>.Instance.AvatarsData.Avatars[Singleton<GameData>.Instance.UsedAvatarId].Avatar;
			};
		}
		
		private void SetActiveExitLobby(bool value)
		{
			// A timeScale of 0 stops scaled time while the exit popup is open. The wheel and box
			// countdowns use WaitForSecondsRealtime, so they keep running.
			Time.timeScale = value ? 0 : 1;
			PanelPopup.SetActive(value);
		}

		private void StatePlayerGame()
		{
			// This uses the same zero-based level display and next-level progress ratio as the
			// menu header, so LevelPlayer must hold an entry at CurrentLvl + 1.
			CurrentLvlGameText.text = (Singleton<GameData>.Instance.CurrentLvl + 1).ToString();

			CurrentRankGameText.text = Singleton<GameData>.Instance.LevelPlayerData
				.LevelPlayer[Singleton<GameData>.Instance.CurrentLvl].Rank;

			ExpGameSlider.value = (float)Singleton<GameData>.Instance.Exp /
								  Singleton<GameData>.Instance.LevelPlayerData.LevelPlayer[
									  Singleton<GameData>.Instance.CurrentLvl + 1].Cost;
		}

	}
}
