/*
 * Shows one playing card as a UI Image that switches between the face sprite and the Back sprite
 * whenever IsOpen is set. Create must run first: it stores suit and value, loads the face from
 * Resources at Cards/<suit>/c<value>, and leaves the card face-down.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Games.BlackJackGame.Scripts {
    /// <summary>
    ///Юнитай тривиальность
    ///Отображение одной карты
    /// </summary>
    public class GameCard : MonoBehaviour {
        public Sprite Back;
        Sprite _face;
        bool _isOpen;
        public bool IsOpen//закрыта или нет карта,вывод сьюта и значения
        {
            get { return _isOpen; }
            set {
                _isOpen = value;
                GetComponent<Image>().sprite = _isOpen
                        ? _face
                        : Back;

            }
        }
        public int Suit { get; private set; }
        public int Value { get; private set; }
        public bool IsLess;
        public void Create(int suit, int value) {
            Suit = suit;
            Value = value;
            _face = Resources.Load<Sprite>("Cards/" + suit + "/c" + value);
            GetComponent<Image>().sprite = _face;
            IsOpen = false;
        }
    }
}
