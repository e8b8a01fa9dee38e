/*
 * Asset holding the wheel's prize list and spin settings. It returns the amount for a given slot
 * and draws a slot either by weighted chance or uniformly.
 */
using UnityEngine;

namespace VALRABEX.Plugins.Rewards
{
    /// <summary>
    /// Хранит настройки наград для колеса фортуны
    /// </summary>
    public class SpinWheelSetup : ScriptableObject
    {
        [Header("Награды")]
        public RewardItem[] rewardsList;
        [Header("Скорость вращения")]
        public int speed;
        [Header("Границы продолжительности вращения")]
        public int spinDurationMin;
        public int spinDurationMax;
        [Header("Использовать ли шансы")]
        public bool useChances = true;

        /// <summary>
        /// Получить награду
        /// </summary>
        /// <param name="id"> номер приза</param>
        /// <returns>Награда</returns>
        public int GetReward(int id)
        {
            // Out-of-range ids are clamped to the ends: -1 reads slot 0, and 9 with eight slots
            // reads slot 7.
            return rewardsList[Mathf.Clamp(id, 0, rewardsList.Length - 1)].count;
        }
        /// <summary>
        /// Получить случайный приз
        /// </summary>
        /// <returns>номер приза</returns>
        public int GetRandItem()
        {
            if (useChances)
            {
                int _totalChance = GetTotalChanceSum();
                int _rnd = Random.Range(0, _totalChance);
                int _sumChance = 0;
                for (int i = 0; i < rewardsList.Length; i++)
                {
                    // Each slot owns the band from the sum before it up to that sum plus its
                    // chance. With chances 50, 30, 20, a roll of 65 falls in 50 to 80 and returns
                    // 1. Zero-chance slots have empty bands and are never drawn.
                    if (_sumChance <= _rnd && _rnd < _sumChance + rewardsList[i].chance)
                    {
                        return i;
                    }
                    _sumChance += rewardsList[i].chance;
                }
            }
            else
            {
                // The int upper bound is exclusive, so each index from 0 to Length - 1 is equally
                // likely.
                return Random.Range(0, rewardsList.Length);
            }

            // Reached when no band holds the roll, for example when all chances are zero.
            return 0;
        }
        /// <summary>
        /// Суммарная вероятность выигрыша всех призов 
        /// </summary>
        /// <returns></returns>
        private int GetTotalChanceSum()
        {
            int totalChance = 0;
            for (int i = 0; i < rewardsList.Length; i++)
            {
                totalChance += rewardsList[i].chance;
            }
            return totalChance;
        }
    }
}
