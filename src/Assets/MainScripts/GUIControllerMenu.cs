/*
 * Drives the main menu screen. On Start, Init indexes the game, VIP and achievement entries, wires
 * the buttons, fills the player header and subscribes to GameData events so that gold, avatar and
 * the two countdown labels stay current. Button handlers switch between the menu view and the
 * per-game lobby panels through ClosePanelMenu and ClosePanelGames, and both of these toggle the
 * shared GuiGamesTop singleton. The mystery box and lucky wheel buttons read _timeBonus and
 * _timeWheel, which SetTimer caches each time it runs. OnDestroy removes the four GameData
 * subscriptions added in Init.
 */
using System;
using VALRABEX.Plugins.Rewards;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.MainScripts
{
	public class GUIControllerMenu : MonoBehaviour
	{
		[Header("Menu Top")]
		public Text MoneyMenuText;
		public Button ProfileMenuButton;
		public Text CurrentLvlMenuText;
		public Text CurrentRankMenuText;
		public Slider ExpMenuSlider;
		public Button VipMainButton;
		public Button AchivMainButton;
		public Image AvatarImage;

		[Header("Panels")]
		public GameObject ChooseGamePanel;
		public GameObject MainPanel;
		public GameObject PanelProfile;
		public GameObject PanelVip;
		public GameObject PanelPopup;
		public PopupInfo PanelPopupInfo;

		public GameObject AchievementsPanel;
		public PopupCongratulations InfoReward;

		[Header("Vips")]
		public VipState[] VipStates;

		[Header("Achivs")]
		public AchievementAttribute[] Achivs;

		[Header("Other Buttons")]
		public Button ExitToLobbyButton;
		public Button ResumeButton;
		public Button CloseAchivButton;

		[Header("Buttons down")]
		public Button ChatButton;
		public Button LuckyWheelButton;
		public Button BoxButton;
		public Button EarnButton;
		public Button FriendsButton;

		[Header("Bonus")]
		public Text MyteryText;
		public Text WheelText;

		public RewardSpinUIHandler Wheel;

		[Header("Game Buttons")]
		public Button PokerGameButton;
		public Button VideoPokerGameButton;
		public Button BlackJackGameButton;
		public Button SlotGameButton;

		[Header("Type Game Buttons")]
		public GameObject VideoPokerPanel;
		public GameInfo[] VideoPokerGameInfos;

		public GameObject PokerPanel;
		public GameInfo[] PokerGameInfos;

		public GameObject SlotPanel;
		public GameInfo[] SlotGameInfos;

		public GameObject BlackJackPanel;
		public GameInfo[] BlackJackGameInfos;

		/// <summary>
		/// These hold the last seconds-remaining values passed to SetTimer for the wheel and the
		/// box. A value above zero makes the matching button show a not-ready popup instead of
		/// acting.
		/// </summary>
		private int _timeWheel;
		private int _timeBonus;

		// Use this for initialization
		private void Start()
		{
			Init();
		}

		public void Init()
		{
			// Each entry receives its position in the array as its index. A null array is skipped.
			if (VideoPokerGameInfos != null)
			{
				for (var i = 0; i < VideoPokerGameInfos.Length; i++)
				{
					VideoPokerGameInfos[i].Init(i);
				}
			}

			if (PokerGameInfos != null)
			{
				for (var i = 0; i < PokerGameInfos.Length; i++)
				{
					PokerGameInfos[i].Init(i);
				}
			}

			if (SlotGameInfos != null)
			{
				for (var i = 0; i < SlotGameInfos.Length; i++)
				{
					SlotGameInfos[i].Init(i);
				}
			}

			if (BlackJackGameInfos != null)
			{
				for (var i = 0; i < BlackJackGameInfos.Length; i++)
				{
					BlackJackGameInfos[i].Init(i);
				}
			}

			// All lobby panels and the popup start hidden with the main panel shown; SetLobby at
			// the end of Init may reopen one lobby.
			ClosePanelGames();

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

			// Clearing listeners first keeps a repeated Init call from stacking a second handler
			// on the same button.
			PokerGameButton.onClick.RemoveAllListeners();
			PokerGameButton.onClick.AddListener(() =>
			{
				PokerPanel.SetActive(true);
				ClosePanelMenu();
			}); 
			
			VideoPokerGameButton.onClick.RemoveAllListeners();
			VideoPokerGameButton.onClick.AddListener(() =>
			{
				// Unlike the other three game buttons, video poker opens no panel here and asks
				// the GameManager to load the game directly.
				Singleton<GameManager>.Instance.LoadVideoPokerGame();
				ClosePanelMenu();
			}); 
			
			BlackJackGameButton.onClick.RemoveAllListeners();
			BlackJackGameButton.onClick.AddListener(() =>
			{
				BlackJackPanel.SetActive(true);
				ClosePanelMenu();
			}); 
			
			SlotGameButton.onClick.RemoveAllListeners();
			SlotGameButton.onClick.AddListener(() =>
			{
				SlotPanel.SetActive(true);
				ClosePanelMenu();
			});

			ResumeButton.onClick.RemoveAllListeners();
			ResumeButton.onClick.AddListener(() =>
			{
				PanelPopup.SetActive(false);
			});

			ExitToLobbyButton.onClick.RemoveAllListeners();
			// Returning to the lobby hides every game panel and the popup, then restores the main
			// menu view.
			ExitToLobbyButton.onClick.AddListener(ClosePanelGames);
			
			ProfileMenuButton.onClick.RemoveAllListeners();
			ProfileMenuButton.onClick.AddListener(() =>
			{
				PanelProfile.SetActive(true);
			});

			VipMainButton.onClick.RemoveAllListeners();
			VipMainButton.onClick.AddListener(() =>
			{
				PanelVip.SetActive(true);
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
			
			BoxButton.onClick.RemoveAllListeners();
			BoxButton.onClick.AddListener(() =>
			{
				// A positive cached bonus time means the countdown is still running; zero or below
				// means the box can be opened.
				if (_timeBonus > 0)
				{
					PanelPopupInfo.SetText("Mystery Box is not ready yet!");
				}
				else
				{
					var reward = GetBoxReward();
					// The popup stores the reward and pays it when closed.
					InfoReward.SetText(reward, false, "Mystery box\nYour reward:");
					// Restarting the MysteryBox timer resets BonusTimer to TimeToUseBonus and
					// saves it, so the next click is refused until the countdown runs out again.
					Singleton<MysteryBox>.Instance.StartLuckyTimer();
				}
			});
			
			LuckyWheelButton.onClick.AddListener(() =>
			{
				if (_timeWheel > 0)
				{
					PanelPopupInfo.SetText("Lucky Wheel is not ready yet!!");
				}
				else
				{
					Wheel.InitSpin();
				}
			});

			// Fills gold, level, rank and experience once. Afterwards only gold and avatar are
			// kept current by the events below.
			StatePlayerMenu();

			ChatButton.onClick.RemoveAllListeners();
			ChatButton.onClick.AddListener(() =>
			{
				PanelPopupInfo.SetText("Coming soon");
			});
			
			FriendsButton.onClick.RemoveAllListeners();
			FriendsButton.onClick.AddListener(() =>
			{
				PanelPopupInfo.SetText("Coming soon");
			});

			// These subscriptions target a persistent singleton and are removed again in
			// OnDestroy.
			Singleton<GameData>.Instance.GoldChanged += UpdateTextGold;
			
			UpdateAvatar();

			Singleton<GameData>.Instance.UseNewAvatarAction += UpdateAvatar;

			Singleton<GameData>.Instance.TimerAction += SetTimerBonus;

			Singleton<GameData>.Instance.WheelTimerAction += SetTimerWheel;

			// Calling both handlers once shows the current countdowns before any timer event
			// fires.
			SetTimerBonus();
			SetTimerWheel();
			
			// This runs last so that a lobby recorded in CurrentTypeGame is reopened over the
			// closed state set up above.
			SetLobby(Singleton<GameData>.Instance.CurrentTypeGame);
		}

		/// <summary>
		/// Reopens the lobby panel of the game the player came back from. For example,
		/// CurrentTypeGame Poker shows PokerPanel, switches to the game-choice view, then resets
		/// CurrentTypeGame to Menu so that a later Init opens the plain menu.
		/// </summary>
		private void SetLobby(SceneType gameType)
		{
			if(gameType == SceneType.Menu || gameType == SceneType.VideoPoker) return;
			
			switch (gameType)
			{
				case SceneType.BlackJack:
					BlackJackPanel.SetActive(true);
					break;
				case SceneType.Poker:
					PokerPanel.SetActive(true);
					break;
				case SceneType.Slots:
					SlotPanel.SetActive(true);
					break;
			}
			ClosePanelMenu();
			Singleton<GameData>.Instance.CurrentTypeGame = SceneType.Menu;
		}

		/// <summary>
		/// Draws an integer 0..99. With Change1=50, Change2=30, Change3=20: 0..49 gives Reward1,
		/// 50..79 gives Reward2, 80..99 gives Reward3. Any roll from the sum of the three up also
		/// falls back to Reward1.
		/// </summary>
		private static int GetBoxReward()
		{
			var probability = Random.Range(0, 100);

			if (probability >= Singleton<GameData>.Instance.Change1 &&
			    probability < Singleton<GameData>.Instance.Change1 + Singleton<GameData>.Instance.Change2)
			{
				return Singleton<GameData>.Instance.Reward2;
			}

			// The second range starts where the first ends, at Change1 + Change2, so the three
			// ranges never overlap.
			if (probability >= Singleton<GameData>.Instance.Change2 + Singleton<GameData>.Instance.Change1 &&
			    probability < Singleton<GameData>.Instance.Change1 + Singleton<GameData>.Instance.Change2 +
			    Singleton<GameData>.Instance.Change3)
			{
				return Singleton<GameData>.Instance.Reward3;
			}

			return Singleton<GameData>.Instance.Reward1;
		}

		private void UpdateAvatar()
		{
			AvatarImage.sprite =
				Singleton<GameData>.Instance.AvatarsData.Avatars[Singleton<GameData>.Instance.UsedAvatarId]
					.Avatar;
		}

		private void UpdateTextGold()
		{
			// The custom format "0,0" groups thousands with the el-GR separator and always prints
			// at least two digits, so 1234567 shows as 1.234.567 and 5 shows as 05.
			MoneyMenuText.text = string.Format(System.Globalization.CultureInfo.CreateSpecificCulture("el-GR"), "{0:0,0}",
				Singleton<GameData>.Instance.Gold);
		}
		
		private void StatePlayerMenu()
		{
			MoneyMenuText.text = string.Format(System.Globalization.CultureInfo.CreateSpecificCulture("el-GR"), "{0:0,0}",
				Singleton<GameData>.Instance.Gold);

			// CurrentLvl is zero-based, so level index 0 is displayed as 1.
			CurrentLvlMenuText.text = (Singleton<GameData>.Instance.CurrentLvl + 1).ToString();

			CurrentRankMenuText.text = Singleton<GameData>.Instance.LevelPlayerData
				.LevelPlayer[Singleton<GameData>.Instance.CurrentLvl].Rank;

			// Progress is Exp divided by the Cost of the next level entry, so LevelPlayer needs an
			// entry at CurrentLvl + 1. For example, Exp 150 against Cost 300 sets the slider to
			// 0.5.
			ExpMenuSlider.value = (float)Singleton<GameData>.Instance.Exp /
								  Singleton<GameData>.Instance.LevelPlayerData.LevelPlayer[
									  Singleton<GameData>.Instance.CurrentLvl + 1].Cost;
		}

		private void OnDestroy()
		{
			Singleton<GameData>.Instance.GoldChanged -= UpdateTextGold;

			Singleton<GameData>.Instance.UseNewAvatarAction -= UpdateAvatar;

			Singleton<GameData>.Instance.TimerAction -= SetTimerBonus;

			Singleton<GameData>.Instance.WheelTimerAction -= SetTimerWheel;
		}
		
		private void SetTimerBonus()
		{
			SetTimer(Singleton<GameData>.Instance.BonusTimer);
		}

		private void SetTimerWheel()
		{
			SetTimer(Singleton<GameData>.Instance.WheelTimer, true);
		}

		/// <summary>
		/// Formats a seconds count as minutes:seconds with seconds padded to two digits, so 125
		/// becomes 2:05 and 59 becomes 0:59. Zero or negative times show READY! instead. The value
		/// is cached in _timeWheel when isWheel is true and in _timeBonus otherwise, for the button
		/// handlers.
		/// </summary>
		public void SetTimer(int time, bool isWheel = false)
		{
			var minute = (time / 60).ToString();
			var second = (time % 60).ToString();

			if (second.Length < 2)
			{
				second = "0" + second;
			}

			if (isWheel)
			{
				WheelText.text = minute + ":" + second;

				if (time <= 0)
				{
					WheelText.text = "READY!";
				}

				_timeWheel = time;
			}
			else
			{
				MyteryText.text = minute + ":" + second;

				if (time <= 0)
				{
					MyteryText.text = "READY!";
				}

				_timeBonus = time;
			}
		}
		
		// Some panel methods
		
		private void ClosePanelGame()
		{
			// Menu view: the main panel is on, while the shared GuiGamesTop bar and the
			// game-choice panel are off. ClosePanelMenu below sets the exact opposite.
			MainPanel.SetActive(true);
			Singleton<GuiGamesTop>.Instance.gameObject.SetActive(false);
			ChooseGamePanel.SetActive(false);
		}

		private void ClosePanelMenu()
		{
			MainPanel.SetActive(false);
			Singleton<GuiGamesTop>.Instance.gameObject.SetActive(true);
			ChooseGamePanel.SetActive(true);
		}

		private void ClosePanelGames()
		{
			VideoPokerPanel.SetActive(false);
			PokerPanel.SetActive(false);
			SlotPanel.SetActive(false);
			BlackJackPanel.SetActive(false);
			// The popup is hidden too, so leaving a lobby never leaves it open over the menu.
			PanelPopup.SetActive(false);
			ClosePanelGame();
		}
	}
	
}
