using System.Collections;
using UnityEngine;

namespace VALRABEX.Plugins.Rewards
{
    /// <summary>
    /// Крутит колесо фортуны: the wheel this component sits on turns at the setup's speed for a
    /// time between its bounds, stops on the prize drawn by the setup's chances, pays it and tells
    /// the interface.
    /// </summary>
    public class SpinWheel : MonoBehaviour
    {
        private static SpinWheel _instance;

        public static SpinWheel instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<SpinWheel>();
                }
                return _instance;
            }
        }

        public void StartSpin()
        {
            StartCoroutine(Spin());
        }

        IEnumerator Spin()
        {
            SpinWheelSetup setup = RewardSpinScript.instance.spinWheelSetup;
            RewardSpinScript.instance.itemNumber = setup.GetRandItem();
            float duration = Random.Range((float)setup.spinDurationMin, setup.spinDurationMax);
            for (float time = 0; time < duration; time += Time.deltaTime)
            {
                transform.Rotate(new Vector3(0, 0, -setup.speed * Time.deltaTime));
                yield return null;
            }
            // Each prize has an equal sector; the wheel settles on the drawn one.
            transform.eulerAngles = new Vector3(0, 0, 360f / setup.rewardsList.Length * RewardSpinScript.instance.itemNumber);
            RewardSpinUIHandler.Instance.AddMoney(RewardSpinScript.instance.rewardCount);
            RewardSpinUIHandler.Instance.SpinCompleted();
        }
    }
}
