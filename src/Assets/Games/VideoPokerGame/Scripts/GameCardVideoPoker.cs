/*
 * Drives one card on screen: it keeps suit and value, shows its face or back from the shared
 * sprite table, and toggles a hold state when clicked. Init wires the button and hides the hold
 * label; Create deals a new suit and value face down; ChangeSprite reveals the face. The click
 * handler acts only once IsOpen and Used are both true, and a held card sits 10.1 units lower with
 * its label shown.
 */
using Assets.Games.VideoPokerGame.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Games.VideoPokerGame.Scripts
{
    public class GameCardVideoPoker : MonoBehaviour
    {
        public Button CardButton;
        public AudioClip CardHold;
        private Sprite _face;
        public bool Hold;
        public Text CardText;
        public void Init()
        {
            CardText = transform.GetComponentInChildren<Text>();
            CardText.gameObject.SetActive(false);
            CardButton = transform.GetComponent<Button>();
            // Clearing first keeps repeated Init calls from adding Holding more than once.
            CardButton.onClick.RemoveAllListeners();
            CardButton.onClick.AddListener(Holding);
            GameObject.Find("Card").GetComponent<AudioSource>().Play();
        }
        public bool IsOpen { get; set; }
        public bool Used { get; set; }
        public int Suit { get; private set; }
        public int Value { get; private set; }

        public void Create(int suit, int value)
        {
            Suit = suit;
            Value = value;
            GetComponent<AudioSource>().Play();
            IsOpen = false;
            
            // The hold state is reset only for a card that was held when the new one was dealt.
            if (!Hold) return;
            CardText.gameObject.SetActive(false);
            Hold = false;
            Used = false;
        }
        private void Holding()
        {
            if (!IsOpen || !Used) return;
            if (Hold)
            {
                transform.position = new Vector3
                {
                    x = transform.position.x,
                    y = transform.position.y + 10.1f
                };
                CardText.gameObject.SetActive(false);
                Hold = false;
                GetComponent<AudioSource>().PlayOneShot(CardHold, 1.5f);
            }
            else
            {
                transform.position = new Vector3()
                {
                    x = transform.position.x,
                    y = transform.position.y - 10.1f
                };
                CardText.gameObject.SetActive(true);
                Hold = true;
                GetComponent<AudioSource>().PlayOneShot(CardHold, 1.5f);
            }
        }
        public void disable_hold()
        {
            ChangeSpriteBack();
            Hold = false;
        }
        public void ChangeSprite()
        {
            // Value 0 has no face, since faces are read at index Value-1.
            if (Value == 0) return;
            // A visible label means the card was lowered for hold, so it is lifted back before the
            // face is shown.
            if (CardText.gameObject.activeSelf)
            {
                transform.position = new Vector3()
                {
                    x = transform.position.x,
                    y = transform.position.y + 10.1f
                };
                CardText.gameObject.SetActive(false);
            }
            // Same layout as the loader, with Suit 0 to 3 and Value 1 to 13: suit 1, value 1 reads
            // index 13.
            _face = StaticDataVideoPoker.Instance.CardSprites[Suit * 13 + Value - 1];
            gameObject.GetComponent<Image>().sprite = _face;
        }
        public void ChangeSpriteBack()
        {
            gameObject.GetComponent<Image>().sprite = StaticDataVideoPoker.Instance.CardBack;
        }
    }
}
