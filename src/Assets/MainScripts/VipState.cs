/*
 * Fills a VIP level card from the level list in GameData. Init stores the level index and writes
 * the fixed fields. Each time the object is enabled, the points line is rebuilt from the player's
 * current Pts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.MainScripts
{
    public class VipState : MonoBehaviour
    {
        public Image VipImage;
        public Text VipNameText;
        public Text VipPtsProgressText;
        public Text Bonus1;
        public Text Bonus2;
        public Text Bonus3;
        private int _id;

        public void Init(int id)
        {
            _id = id;
            VipImage.sprite = Singleton<GameData>.Instance.VipPlayerData.LevelPlayer[_id].ImageVip;
            VipNameText.text = Singleton<GameData>.Instance.VipPlayerData.LevelPlayer[_id].Name;
            Bonus1.text = Singleton<GameData>.Instance.VipPlayerData.LevelPlayer[_id].ChipsBonus.ToString() + "%";
            Bonus2.text = Singleton<GameData>.Instance.VipPlayerData.LevelPlayer[_id].BigWin.ToString() + "%";
            Bonus3.text = Singleton<GameData>.Instance.VipPlayerData.LevelPlayer[_id].IsUnlockChat ? "Yes" : "No";
        }


        public void OnEnable()
        {
            // Shows points against the level cost, so Pts 150 and Cost 500 give "150/500". If the
            // card is enabled before Init runs, _id is still 0 and level 0 is used.
            VipPtsProgressText.text = string.Format("{0}/{1}", Singleton<GameData>.Instance.Pts, Singleton<GameData>.Instance.VipPlayerData.LevelPlayer[_id].Cost);
        }
    }

}
