using Assets.MainScripts;
using UnityEngine;
using UnityEngine.UI;

namespace VALRABEX.Plugins.Rewards
{
    /// <summary>
    /// Этот скрипт отвечает за взаимодействие с интерфейсом
    /// </summary>
    public class RewardSpinUIHandler : MonoBehaviour
    {
        #region Вспомогательные поля

        /// <summary>
        /// Синглтон
        /// </summary>
        private static RewardSpinUIHandler _instance;
        /// <summary>
        /// The setter lets RewardSpinScript.Start install the inspector reference. Without it, the
        /// getter falls back to FindObjectOfType.
        /// </summary>
        public static RewardSpinUIHandler Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<RewardSpinUIHandler>();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }
        #endregion

        #region UI

        /// <summary>
        /// Кнопка открытия колеса фортуны
        /// </summary>
        [Header("Кнопка колеса фортуны")]
        public Button spinWheelBtn;

        /// <summary>
        /// Текстовое поле, которое выводит кол-во монет
        /// </summary>
        [Header("Деньги")]
        public Text moneyText;

        /// <summary>
        /// Кнопка, которая запускает колесо фортуны
        /// </summary>
        [Header("Кнопка вращения")]
        public Button spinBtn;

        /// <summary>
        /// Панель, которая содержит кнопки
        /// </summary>
        [Header("Главная панель")]
        public GameObject panel;
        /// <summary>
        /// Панель, которая отображается, когда кручение колеса было произведенно
        /// </summary>
        [Header("Окно выигрыша")]
        public GameObject popupWin;
        public Button closeWinButton;
        /// <summary>
        /// Текстовое поле, которое отображает выигрыш (титул)
        /// </summary>
        public Text textTitle;
        /// <summary>
        /// Текстовое поле, которое выводит сумму выигрыша (с начислением выигрыша)
        /// </summary>
        public Text textCount;
        /// <summary>
        /// Змененные значения для титула, если награда была размена
        /// </summary>
        public string[] formatTitle;

        /// <summary>
        /// Панель, которая отображается, когда кручение колеса было произведенно
        /// </summary>
        [Header("Окно проигрыша")]
        public GameObject popupLose;
        public Button closeLoseButton;

        /// <summary>
        /// Звук монет, который воспроизводится во время начисления выигрыша
        /// </summary>
        [Header("Звук монет")]
        public AudioSource soundCoins;

        /// <summary>
        /// Кнопка возможность закрыть колесо фортуны. Блокируется во время кручения
        /// </summary>
        [Header("Кнопка закрыть")]
        public Button closeButton;

        #endregion

        #region MainFunction

        /// <summary>
        /// Инициализация интерфейса
        /// </summary>
        public void Init()
        {
            //добавление кнопки вращения в прослушивания Unity UI кнопки
            if (spinBtn)
            {
                // Listeners are added without removing earlier ones, so calling Init twice runs
                // each handler twice.
                spinBtn.onClick.AddListener(OnClickSpin);
                // Starting state only. CheckAds enables the button later once an ad becomes
                // available.
                spinBtn.interactable = RewardSpinScript.instance.AdsAvailable;
            }

            //закрытие окна поздравления
            closeWinButton.onClick.AddListener(() => { 
                popupWin.SetActive(false);
                // Closing the win popup also runs OnCloseClick. With both popups now hidden, this
                // hides the whole panel and drops the ad subscriptions. Closing the lose popup
                // only hides that popup.
                OnCloseClick();
            });
            //закрытие окна проигрыша
            closeLoseButton.onClick.AddListener(() => { popupLose.SetActive(false);});
        }

        /// <summary>
        /// The ad events are static, so handlers are removed here to keep them from reaching a
        /// destroyed handler.
        /// </summary>
        void OnDestroy()
        {
            MIBEVO_Show.IncentivizedComplited -= ActivateSpin;
			MIBEVO_Show.IncentivizedIncomplited -= InitSpin;
        }
        /// <summary>
        /// Инициализировать колесо фортуны
        /// </summary>
        public void InitSpin()
        {
            // Used when the ad was not completed. It reshows the panel and restarts ad polling.
            SetActive(true);
			RewardSpinScript.instance.StartCheckAds();
            //Спин примет 0 приз в инспекторе
            RewardSpinScript.instance.itemNumber = 0;
        }

        /// <summary>
        /// При нажатии кнопки на спин
        /// </summary>
        public void OnClickSpin()
        {
            Debug.Log("OnClickSpin");
            // The button stays off until CheckAds enables it again. Handlers left from an ad that
            // was not completed are removed first, so they are never subscribed twice.
            spinBtn.interactable = false;
            MIBEVO_Show.IncentivizedComplited -= ActivateSpin;
            MIBEVO_Show.IncentivizedIncomplited -= InitSpin;
            //один раз подписываемся на событие завершения вознаграждения
			MIBEVO_Show.IncentivizedComplited += ActivateSpin;
			MIBEVO_Show.IncentivizedIncomplited += InitSpin;
            //показываем рекламу
            MIBEVO_Show.Instance.ShowIncentivized();
        }

        public void OnCloseClick()
        {
            SetActive(false);
            //один раз отписываемся на событие завершения вознаграждения
			MIBEVO_Show.IncentivizedComplited -= ActivateSpin;
			MIBEVO_Show.IncentivizedIncomplited -= InitSpin;
        }


        /// <summary>
        /// Активировать колесо и Крутануть!
        /// </summary>
        [ContextMenu("Spin")]
        public void ActivateSpin()
        {
            Debug.Log("ActivateSpin");
            // Closing is locked while spinning, because closing would unsubscribe the handlers
            // mid-spin. SpinCompleted unlocks it.
            closeButton.interactable = false;
           SpinWheel.instance.StartSpin();
        }

        /// <summary>
        /// Активировать после завершения крутежки
        /// </summary>
        public void SpinCompleted()
        {
            Debug.Log("SpinCompleted");
            closeButton.interactable = true;
            RewardSpinScript.instance.StartCheckAds();
			// Shows the result for the current itemNumber and its coin count.
			SetReward(RewardSpinScript.instance.itemNumber, RewardSpinScript.instance.rewardCount);
			// Unsubscribing here means a later ad completion, for example from an EarnButton, does
			// not spin the wheel again.
			MIBEVO_Show.IncentivizedComplited -= ActivateSpin;
			MIBEVO_Show.IncentivizedIncomplited -= InitSpin;
        }
        #endregion
        /// <summary>
        /// Добавить деньги
        /// </summary>
        /// <param name="count">Количество денег</param>
        public void AddMoney(int count)
        {
           RewardSpinScript.instance.AddMoney(count);
        }

        /// <summary>
        /// Установить выигрыш
        /// </summary>
        /// <param name="idItem">Номер приза</param>
        /// <param name="count">Количество призов</param>
        public void SetReward(int idItem, int count)
        {
            // A zero prize shows the lose popup only, with no title text and no coin sound.
            if (count == 0)
            {
                popupWin.SetActive(false);
                popupLose.SetActive(true);
                return;
            }

            int indexTitle = 0;
            // Index 0 is used for prize 0 or an out-of-range id, and index 1 for any other valid
            // prize. formatTitle needs at least two entries.
            if(idItem > 0 && idItem < RewardSpinScript.instance.spinWheelSetup.rewardsList.Length)
            {
                indexTitle = 1;
            }
            // {0} is replaced by count. For example, "{0} coins" with count 50 gives "50 coins".
            textTitle.text = string.Format(formatTitle[indexTitle], count);
            textCount.text = count.ToString();
            popupWin.SetActive(true);
            popupLose.SetActive(false);
            soundCoins.Play();
        }



        /// <summary>
        /// Спрятать или показать интерфейс
        /// </summary>
        /// <param name="active">Видимый?</param>
        public void SetActive(bool active)
        {
            // Hiding takes two steps. If a popup is open, the first call only closes the popups,
            // and a later call hides the panel.
            if (active)
            {
                panel.SetActive(true);
            }
            else
            {
                if (popupWin.activeSelf || popupLose.activeSelf)
                {
                    popupWin.SetActive(false);
                    popupLose.SetActive(false);
                }
                else
                {
                    panel.SetActive(false);
                }
            }
        }
    }
}
