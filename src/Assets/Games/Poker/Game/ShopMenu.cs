using UnityEngine;

namespace Assets.Games.Poker.Game
{
    /// <summary>
    /// The gift shop. forPlayerId is the seat whose gift button opened it; a gift bought there is
    /// paid from the player's poker gold and shown at that seat.
    /// </summary>
    public class ShopMenu : MonoBehaviour
    {
        public int forPlayerId;

        public void BuyGift(int giftId)
        {
            Gift gift = PlayerPokerData.Instance.Gifts[giftId];
            if (forPlayerId < 0 || PlayerPokerData.Instance.Gold < gift.Cost)
            {
                return;
            }

            PlayerPokerData.Instance.Gold -= gift.Cost;
            gift.IsBought = true;
            if (forPlayerId == GamePokerController.Instance.PlayerId)
            {
                PlayerPokerData.Instance.UsedGiftId = giftId;
            }
            else
            {
                PlayerPoker player = GamePokerController.Instance.PlayersController.Players[forPlayerId];
                player.GiftImage.sprite = gift.GiftSprite;
                player.GiftImage.color = Color.white;
            }
            GamePokerController.Instance.HideShopPanel();
        }
    }
}
