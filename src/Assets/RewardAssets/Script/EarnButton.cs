/*
 * Turns a button into a rewarded-ad trigger: a click asks the ad service to show an incentivized
 * ad. While the object is enabled, a completion handler adds Reward money. The button is clickable
 * only while an ad is available.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.RewardAssets.Script
{
    public class EarnButton : MonoBehaviour
    {
        private Button _earnButton;
        public int Reward;
        private void GiveReward()
        {
            // No money is added while the reward-spin panel is active, so an ad finished for the
            // wheel does not also pay this button.
            if (!VALRABEX.Plugins.Rewards.RewardSpinScript.instance.rewardSpinUIHandler.gameObject.activeSelf)
            {
                Singleton<Assets.MainScripts.GameManager>.Instance.AddMoney(Reward);
            }
        }
        void OnEnable()
        {
            _earnButton = gameObject.GetComponent<Button>();
            // Clearing first stops each re-enable from stacking another click handler.
            _earnButton.onClick.RemoveAllListeners();
            _earnButton.onClick.AddListener(EarnButtonHandler);
            Subscribe();
        }

        public void Subscribe()
        {
            MIBEVO_Show.IncentivizedComplited += GiveReward;
        }
        void OnDisable()
        {
            MIBEVO_Show.IncentivizedComplited -= GiveReward;
        }
        public void Unsubscribe()
        {
            MIBEVO_Show.IncentivizedComplited -= GiveReward;
        }
        public void EarnButtonHandler()
        {
            MIBEVO_Show.Instance.ShowIncentivized();
        }
        void Update()
        {
            _earnButton.interactable = MIBEVO_Show.IncentivizedAvailable;
        }
    }
}
