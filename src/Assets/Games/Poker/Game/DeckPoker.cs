/*
 * Holds the community cards and the pot amounts shown on the table. SetFlop, SetTurn and SetRiver
 * draw three, one and one cards from the cards controller and animate each one into the next empty
 * board image. AddBankMoney splits one round's bets into side pots and the open pot. It uses
 * AllIns, filled beforehand, and the running _curUseBankCount to tell which Banks entries belong
 * to earlier rounds, and it reports to the players controller how far up the pots each bet
 * reached. GetBank pays a pot out by emptying it, and ClearDeck resets cards, images, counters and
 * pots for a new hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Assets.Games.Poker.Game
{
    public class DeckPoker : MonoBehaviour
    {
        public List<Card> Cards = new List<Card>();
        /// <summary>
        /// All-in amounts for the current betting round. AddBankMoney deduplicates and sorts them,
        /// uses them as side-pot caps and then clears the list, so they must be added before each
        /// call.
        /// </summary>
        public List<int> AllIns = new List<int>();
        /// <summary>
        /// Pots in index order: side pots closed by earlier all-ins come first, and the entry at
        /// _curUseBankCount is the open pot that takes bets above every cap.
        /// </summary>
        public Bank[] Banks;
        public Image[] CardsImages;

        public int[] TempArr { get; private set; }

        /// <summary>
        /// Number of side pots closed so far this hand. It only grows in AddBankMoney, resets in
        /// ClearDeck, and must stay below Banks.Length, since Banks[_curUseBankCount] is indexed
        /// directly.
        /// </summary>
        private int _curUseBankCount;
        private readonly Color _transparentColor = new Color(1, 1, 1, 0);

        public void ClearDeck()
        {
            this._curUseBankCount = 0;

            foreach (Image cardsImage in this.CardsImages)
            {
                cardsImage.sprite = null;
                cardsImage.color = this._transparentColor;
            }

            // A UnityEngine.Object converts to false when missing or destroyed, so without a live
            // controller the array falls back to five slots.
            this.TempArr = GamePokerController.Instance
              ? new int[GamePokerController.Instance.PlayersAtTheDeck]
              : new int[5];
            this.AllIns.Clear();
            this.Cards.Clear();

            this.ClearBanks();
        }

        private void ClearBanks()
        {
            for (int i = 0; i < this.Banks.Length; i++)
            {
                this.Banks[i].bankMoney = 0;
                this.Banks[i].bankMoneyText.text = string.Empty;
                if (this.Banks[i].chipImageGO)
                {
                    this.Banks[i].chipImageGO.SetActive(false);
                }

                if (i == 0)
                {
                    this.Banks[i].bankMoneyText.text = string.Empty;
                }
            }
        }

        /// <summary>
        /// The board slot is picked by Cards.Count before the card is added, so the first card
        /// fills image 0, the second image 1, and so on. Adding the card first would skip a slot,
        /// and CardsImages needs one slot per board card.
        /// </summary>
        private void AddCard(Card card)
        {
            Debug.Log(GamePokerController.Instance.InvetedCardStartPosition);
            Debug.Log(this.CardsImages[this.Cards.Count]);
            Debug.Log(this.CardsImages[this.Cards.Count].transform.position);
            GamePokerController.Instance.MoveCard(
              GamePokerController.Instance.InvetedCardStartPosition,
              this.CardsImages[this.Cards.Count].transform.position,
              this.CardsImages[this.Cards.Count],
              card.sprite);
            this.Cards.Add(card);
        }

        private void PutCardAtBoard(int count)
        {
            for (int i = 0; i < count; i++)
            {
                this.AddCard(GamePokerController.Instance.CardsController.GetCard());
            }
        }

        /// <summary>
        /// Called in turn, SetFlop, SetTurn and SetRiver fill slots 0 to 2, then 3, then 4.
        /// </summary>
        public void SetFlop()
        {
            this.PutCardAtBoard(3);
        }

        public void SetTurn()
        {
            this.PutCardAtBoard(1);
        }

        public void SetRiver()
        {
            this.PutCardAtBoard(1);
        }

        /// <summary>
        /// Splits each player's contribution across the side pots and the open pot. bets is indexed
        /// by player. AllIns holds all-in amounts.
        /// </summary>
        public void AddBankMoney(List<int> bets)
        {
            Debug.Log("startAddToBank");

            // Walks backward and drops one copy of any amount seen more than once, so players
            // all-in for the same amount share one side pot; e.g. [100, 50, 100] becomes [50, 100]
            // after the sort below.
            for (int i = (this.AllIns.Count - 1); i >= 0; i--)
            {
                if (this.AllIns.FindAll(a => a == this.AllIns[i]).Count > 1)
                {
                    this.AllIns.Remove(this.AllIns[i]);
                }
            }

            this.AllIns = this.AllIns.OrderBy(a => a).ToList();
            int allInCount = this.AllIns.Count;
            // Reserves one bank per distinct all-in. The new side pots take indexes
            // _curUseBankCount - allInCount through _curUseBankCount - 1, and the open pot moves
            // to _curUseBankCount.
            this._curUseBankCount += allInCount;

            Debug.Log("ordered grouping all ins count = " + allInCount);

            if (allInCount > 0)
            {
                // Each bet is spread across the caps in ascending order: each layer takes its cap
                // minus the previous cap, and the loop stops at the first cap the bet does not
                // exceed. Example with no earlier pots, AllIns [50, 100] and bets [100, 150, 50]:
                // pot 0 gets 50+50+50 = 150, pot 1 gets 50+50 = 100, and the open pot 2 gets
                // 150-100 = 50, which adds up to the 300 bet.
                for (int i = 0; i < bets.Count; i++)
                {
                    for (int j = 0; j < this.AllIns.Count; j++)
                    {
                        // The bet clears this cap, so this pot takes the full layer.
                        if (bets[i] > this.AllIns[j])
                        {
                            this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].bankMoney += this.AllIns[j];
                            if (j - 1 >= 0)
                            {
                                this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].bankMoney -=
                                  this.AllIns[j - 1];
                            }

                            this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].bankMoneyText.text =
                              this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].bankMoney.ToString();
                            if (this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].chipImageGO)
                            {
                                this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].chipImageGO.SetActive(true);
                            }

                            // Passes one past the index of the pot just filled, whether or not the
                            // player is all-in.
                            DeckPoker.SetPossibleBanks(i, this._curUseBankCount - this.AllIns.Count + j + 1);

                            // The leftover above the cap goes to the open pot only after the
                            // highest cap.
                            if (j == this.AllIns.Count - 1)
                            {
                                this.Banks[this._curUseBankCount].bankMoney += bets[i] - this.AllIns[j];
                                this.Banks[this._curUseBankCount].bankMoneyText.text =
                                  this.Banks[this._curUseBankCount].bankMoney.ToString();
                                if (this.Banks[this._curUseBankCount].chipImageGO)
                                {
                                    this.Banks[this._curUseBankCount].chipImageGO.SetActive(true);
                                }
                            }
                        }
                        else if (bets[i] == this.AllIns[j])
                        {
                            // A bet equal to the cap fills this layer exactly and reaches no
                            // higher pot. The pot is reported only for players not marked all-in.
                            this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].bankMoney += this.AllIns[j];
                            if (j - 1 >= 0)
                            {
                                this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].bankMoney -=
                                  this.AllIns[j - 1];
                            }

                            this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].bankMoneyText.text =
                              this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].bankMoney.ToString();
                            if (this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].chipImageGO)
                            {
                                this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].chipImageGO.SetActive(true);
                            }

                            if (!GamePokerController.Instance.PlayersController.Players[i].IsPlayerAllIn)
                            {
                                DeckPoker.SetPossibleBanks(i, this._curUseBankCount - this.AllIns.Count + j + 1);
                            }

                            break;
                        }
                        else
                        {
                            // The bet stops inside this layer, so the pot gets the bet minus the
                            // lower cap; e.g. a bet of 70 against caps [50, 100] adds 50 to the
                            // first pot and 20 to the second.
                            this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].bankMoney += bets[i];
                            if (j - 1 >= 0)
                            {
                                this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].bankMoney -=
                                  this.AllIns[j - 1];
                            }

                            this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].bankMoneyText.text =
                              this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].bankMoney.ToString();
                            if (this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].chipImageGO)
                            {
                                this.Banks[(this._curUseBankCount - this.AllIns.Count) + j].chipImageGO.SetActive(true);
                            }

                            if (!GamePokerController.Instance.PlayersController.Players[i].IsPlayerAllIn)
                            {
                                DeckPoker.SetPossibleBanks(i, this._curUseBankCount - this.AllIns.Count + j + 1);
                            }

                            break;
                        }
                    }
                }
            }
            else
            {
                // With no all-ins, every bet goes to the open pot and no pots are reported per
                // player.
                foreach (int bet in bets)
                {
                    this.Banks[this._curUseBankCount].bankMoney += bet;
                    this.Banks[this._curUseBankCount].bankMoneyText.text =
                      this.Banks[this._curUseBankCount].bankMoney.ToString();
                    if (this.Banks[this._curUseBankCount].chipImageGO)
                    {
                        this.Banks[this._curUseBankCount].chipImageGO.SetActive(true);
                    }
                }
            }

            // Hides the label and chip of every pot at zero or below, including pots from earlier
            // rounds.
            foreach (Bank bank in this.Banks.Where(t => t.bankMoney <= 0))
            {
                bank.bankMoneyText.text = string.Empty;
                if (bank.chipImageGO)
                {
                    bank.chipImageGO.SetActive(false);
                }
            }

            // Because the list is cleared here, the next round has no caps unless new all-ins are
            // added before it.
            this.AllIns.Clear();
            Debug.Log("end add to bank");
        }

        private static void SetPossibleBanks(int playerId, int possibleBankId)
        {
            GamePokerController.Instance.PlayersController.SetPossibleBanks(playerId, possibleBankId);
        }

        /// <summary>
        /// Returns the pot's amount and empties it, so a second call for the same index yields 0.
        /// </summary>
        public int GetBank(int bankId)
        {
            int returnValue = this.Banks[bankId].bankMoney;
            this.Banks[bankId].bankMoney = 0;
            this.Banks[bankId].bankMoneyText.text = string.Empty;
            if (this.Banks[bankId].chipImageGO)
            {
                this.Banks[bankId].chipImageGO.SetActive(false);
            }

            return returnValue;
        }
    }
}
