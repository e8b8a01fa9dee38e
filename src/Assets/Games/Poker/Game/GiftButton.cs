/*
 * Opens the shop for the seat this button sits under. Awake finds the PlayerPoker in a parent and
 * the Button on this object. Each click stores that seat's index in the controller's Players list
 * as the shop's target player, then shows the shop panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Games.Poker.Game
{
    public class GiftButton : MonoBehaviour
    {
        PlayerPoker _player;
        Button _button;
        void Awake()
        {
            _player = GetComponentInParent<PlayerPoker>();
            _button = GetComponent<Button>();

            // The index is looked up on each click, so it follows the Players list as it stands at
            // that moment.
            _button.onClick.AddListener(() =>
            {
                Debug.Log(GamePokerController.Instance.PlayersController.Players.IndexOf(_player));
                GamePokerController.Instance.ShopMenu.forPlayerId = GamePokerController.Instance.PlayersController.Players.IndexOf(_player);
                GamePokerController.Instance.ShowShopPanel();
            });
        }
    }
}
