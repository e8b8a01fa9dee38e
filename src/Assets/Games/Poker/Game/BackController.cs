/*
 * Picks the background and table sprites for the poker scene from the selected location index in
 * GameData. It runs once in Start and only when a GamePokerController instance exists. Index 0 is
 * used when GameData is absent. An index past the end of either array falls back to that array's
 * last sprite.
 */
using Assets.MainScripts;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Games.Poker.Game
{
    public class BackController : MonoBehaviour
    {
        public Image TableImage;
        public Image BackImage;

        public Sprite[] TableSprites; 
        public Sprite[] BackSprites; 

        void Start () 
        {
	        if (!GamePokerController.Instance)
		        return;

	        BackImage.sprite = BackSprites[0];
	        TableImage.sprite = TableSprites[0];
	        if (GameData.Instance)
            {
                BackImage.sprite = GameData.Instance.SelectedIdLocation < BackSprites.Length
                    ? BackSprites[GameData.Instance.SelectedIdLocation]
                    : BackSprites[BackSprites.Length - 1];
                TableImage.sprite = GameData.Instance.SelectedIdLocation < TableSprites.Length
                    ? TableSprites[GameData.Instance.SelectedIdLocation]
                    : TableSprites[TableSprites.Length - 1];
            }
            else
            {
		        BackImage.sprite = BackSprites [0];
		        TableImage.sprite = TableSprites [0];
	        }
    	}
    }
}
