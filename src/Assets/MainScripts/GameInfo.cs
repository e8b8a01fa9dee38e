/*
 * Drives one game tile in the menu: it fills the tile's text and lock icon from the location data
 * for its game type and wires up its button. Init must be called with a location index. It clears
 * old listeners, resets the lock, and lets the matching SetInfo method decide from gold, level and
 * VIP tier whether the tile opens. Clicking an open tile loads the game scene and records the
 * chosen location and game type in GameData. Clicking a locked tile shows a popup with the
 * requirements, or with "Coming soon" when the index is past the end of the list.
 */
#region Using Directives

using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

#endregion

namespace Assets.MainScripts
{
    public class GameInfo : MonoBehaviour
    {
        public Text TextGame;
        public Text TextNameGame;
        public Image ChipImage;
        public Image CloseImage;
        public Button GameButton;

		public SceneType GameType;

        [SerializeField]
        private string _cityNameText;
        [SerializeField]
        private string _stackText;
        [SerializeField]
        private string _buyInText;
		[SerializeField]
        private int _stack;
		[SerializeField]
		private int _buyIn;
		[SerializeField]
        private bool _isChip;
        [SerializeField]
        private bool _isComing;
        /// <summary>
        /// Stays true unless a SetInfo method finds every requirement met.
        /// </summary>
        [SerializeField]
        private bool _isClose = true;

        #region Game
        [ContextMenu("InitGameInfo")]
        public void InitGameInfo()
        {
            Init(0);
        }

        public void Init(int id)
        {
			// Init can run more than once for the same tile, so earlier handlers are removed;
			// otherwise one click would fire several loads.
			GameButton.onClick.RemoveAllListeners();
			_isClose = true;

			switch (GameType)
			{
                case SceneType.Poker:
                    SetInfoPoker(id);
                    // The handler reads _isClose when the button is clicked, not when the handler
                    // is added.
                    GameButton.onClick.AddListener(() =>
                    {
                        if (!_isClose)
                        {
                            Singleton<GameManager>.Instance.LoadPokerGame();
                            // Among these game types, only poker charges its buy-in on entry; the
                            // Gold setter then raises GoldChanged.
                            Singleton<GameData>.Instance.Gold -= Singleton<GameData>.Instance.LocationDataPoker.Locations[id].BuyIn;
                            return;
                        }

                        // MinLevel is shown as stored, while TierName turns MinVipLevel into a
                        // tier name.
                        var text = _isComing ? "Coming soon" : string.Format("Require to unlock:\nLevel - {0}, \n Tier - {1}",
                                Singleton<GameData>.Instance.LocationDataPoker.Locations[id].MinLevel, 
                                TierName(Singleton<GameData>.Instance.LocationDataPoker.Locations[id].MinVipLevel));



                        FindObjectOfType<GUIControllerMenu>().PanelPopupInfo.SetText(text);
                    });
                    break;
                case SceneType.VideoPoker:
                    SetInfoVideoPoker(id);
                    GameButton.onClick.AddListener(() =>
                    {
                        if (!_isClose)
                        {
                            Singleton<GameManager>.Instance.LoadVideoPokerGame();
                            return;
                        }

                        var text = _isComing ? "Coming soon" : string.Format("Require to unlock:\nLevel - {0}, \n Tier - {1}",
                                Singleton<GameData>.Instance.LocationDataVideoPokers.Locations[id].MinLevel,
                                TierName(Singleton<GameData>.Instance.LocationDataVideoPokers.Locations[id].MinVipLevel));

                        FindObjectOfType<GUIControllerMenu>().PanelPopupInfo.SetText(text);
                    });
                    break;
                case SceneType.BlackJack:
                    SetInfoBlackJack(id);
                    GameButton.onClick.AddListener(() =>
                    {
                        if (!_isClose)
                        {
                            Singleton<GameManager>.Instance.LoadBlackJackGame();
                            return;
                        }

                        var text = _isComing ? "Coming soon" : string.Format("Require to unlock:\nLevel - {0}, \n Tier - {1}",
                                Singleton<GameData>.Instance.LocationDataBlackJack.Locations[id].MinLevel,
                                TierName(Singleton<GameData>.Instance.LocationDataBlackJack.Locations[id].MinVipLevel));

                        FindObjectOfType<GUIControllerMenu>().PanelPopupInfo.SetText(text);
                    });
                    break;
                case SceneType.Slots:
					SetInfoSlot(id);
					GameButton.onClick.AddListener(() =>
					{
						if (!_isClose)
						{
							// The location index becomes part of the scene name that GameManager
							// loads.
							Singleton<GameManager>.Instance.LoadSlotsGame(id);
							return;
						}

						var text = _isComing ? "Coming soon" : string.Format("Require to unlock:\nLevel - {0}, \n Tier - {1}",
								Singleton<GameData>.Instance.LocationDataSlot.Locations[id].MinLevel,
								TierName(Singleton<GameData>.Instance.LocationDataSlot.Locations[id].MinVipLevel));

						FindObjectOfType<GUIControllerMenu>().PanelPopupInfo.SetText(text);
					});
					break;
                // The Menu type has no location list, so its tile always shows as a locked
                // placeholder.
                case SceneType.Menu:
                    InfoCoomingSoon();
                    break;
			}
            // Added for every game type, so each open click also records the picked location and
            // game; a locked click leaves GameData unchanged.
            GameButton.onClick.AddListener(() =>
            {
                if (!_isClose)
                {
                    Singleton<GameData>.Instance.SelectedIdLocation = id;
                    Singleton<GameData>.Instance.CurrentTypeGame = GameType;
                }
                    
            });

            GameButton.interactable = true;
        }
        #endregion

        #region Game Functionality

        /// <summary>
        /// The tier that the lock tests: it opens at CurrentVip + 1 >= minVipLevel, so 0 needs no
        /// tier.
        /// </summary>
        private static string TierName(int minVipLevel)
        {
            // For example, minVipLevel 3 shows the name of VipData entry 2, which is the tier held
            // at CurrentVip 2.
            return minVipLevel == 0 ? "None" : Singleton<GameData>.Instance.VipPlayerData.LevelPlayer[minVipLevel - 1].Name;
        }

        private void SetInfoSlot(int id)
		{
			var locations = Singleton<GameData>.Instance.LocationDataSlot.Locations;
			if (locations.Length <= id)
			{
				InfoCoomingSoon();
				return;
			}

			_cityNameText = locations[id].TableName;
			// el-GR groups digits with a dot and the "0,0" pattern adds group separators, so
			// 1500000 shows as "1.500.000".
			_stackText = string.Format(CultureInfo.CreateSpecificCulture("el-GR"), "{0:0,0}", locations[id].Stack);
			// Null hides the buy-in line in DisplayInfo; only poker fills it in.
			_buyInText = null;
			// Opens when gold covers buy-in plus stack and both level limits are met; CurrentLvl
			// and CurrentVip are zero-based, hence the + 1. Example: level 0, no tier (-1) and
			// 500000 gold open a table with MinLevel 1, MinVipLevel 0, stack 100000 and buy-in
			// 10000.
			if (Singleton<GameData>.Instance.Gold >= locations[id].BuyIn + locations[id].Stack 
                && Singleton<GameData>.Instance.CurrentLvl + 1 >= locations[id].MinLevel 
                && Singleton<GameData>.Instance.CurrentVip + 1 >= locations[id].MinVipLevel)
			{
				_isClose = false;
			}

			DisplayInfo();
		}

		private void DisplayInfo()
		{
			// Poker shows both stack and buy-in; the other games show the stack alone.
			if (_buyInText != null)
			{
				TextGame.text = string.Format("Stack: {0}\n buy-in: {1}", _stackText, _buyInText);
			}
			else
			{
				TextGame.text = string.Format("Stack: {0}", _stackText);
			}
			TextNameGame.text = _cityNameText;
			ChipImage.gameObject.SetActive(_isChip);
			CloseImage.gameObject.SetActive(_isClose);
		}


		/// <summary>
		/// Writes the tile directly instead of going through DisplayInfo. It also sets _isComing,
		/// so a later locked click shows "Coming soon" instead of the requirements.
		/// </summary>
		private void InfoCoomingSoon()
		{
			_cityNameText = "Coming soon";
			_stackText = string.Empty;
			_buyInText = string.Empty;
			_isChip = false;
			_isClose = true;

			TextGame.text = "Coming soon";
            // Slot tiles keep their existing name text.
            if (GameType != SceneType.Slots)
            {
                TextNameGame.text = string.Empty;
            }

			

            ChipImage.gameObject.SetActive(_isChip);
			CloseImage.gameObject.SetActive(_isClose);

			_isComing = true;
		}

		private void SetInfoVideoPoker(int id)
		{
			var locations = Singleton<GameData>.Instance.LocationDataVideoPokers.Locations;
			if (locations.Length <= id)
			{
				InfoCoomingSoon();
				return;
			}

			_cityNameText = locations[id].TableName;
			_stackText = string.Format(CultureInfo.CreateSpecificCulture("el-GR"), "{0:0,0}", locations[id].Stack);
			_buyInText = null;
			if (Singleton<GameData>.Instance.Gold >= locations[id].BuyIn + locations[id].Stack
                && Singleton<GameData>.Instance.CurrentLvl + 1 >= locations[id].MinLevel 
                && Singleton<GameData>.Instance.CurrentVip + 1 >= locations[id].MinVipLevel)
            {
				_isClose = false;
			}

			DisplayInfo();
		}

		private void SetInfoBlackJack(int id)
		{
			var locations = Singleton<GameData>.Instance.LocationDataBlackJack.Locations;
			if (locations.Length <= id)
			{
				InfoCoomingSoon();
				return;
			}

			_cityNameText = locations[id].TableName;
			// Only BlackJack stores the raw stack and buy-in and forces the chip icon off; the
			// other types keep _isChip as set in the inspector.
			_stack = locations[id].Stack;
			_buyIn = locations[id].BuyIn;
			_stackText = string.Format(CultureInfo.CreateSpecificCulture("el-GR"), "{0:0,0}", locations[id].Stack);
			_buyInText = null;
			_isChip = false;
			if (Singleton<GameData>.Instance.Gold >= locations[id].BuyIn + locations[id].Stack && Singleton<GameData>.Instance.CurrentLvl + 1 >= locations[id].MinLevel && Singleton<GameData>.Instance.CurrentVip + 1 >= locations[id].MinVipLevel)
			{
				_isClose = false;
			}

			DisplayInfo();
		}

		private void SetInfoPoker(int id)
		{
			var locations = Singleton<GameData>.Instance.LocationDataPoker.Locations;
			if (locations.Length <= id)
			{
				InfoCoomingSoon();
				return;
			}

			_cityNameText = locations[id].TableName;
			_stackText = string.Format(CultureInfo.CreateSpecificCulture("el-GR"), "{0:0,0}", locations[id].Stack);
			_buyInText = string.Format(CultureInfo.CreateSpecificCulture("el-GR"), "{0:0,0}", locations[id].BuyIn);
			if (Singleton<GameData>.Instance.Gold >= locations[id].BuyIn + locations[id].Stack && Singleton<GameData>.Instance.CurrentLvl + 1 >= locations[id].MinLevel && Singleton<GameData>.Instance.CurrentVip + 1 >= locations[id].MinVipLevel)
            {
				_isClose = false;
			}

			DisplayInfo();
		}
		#endregion
	}
}
