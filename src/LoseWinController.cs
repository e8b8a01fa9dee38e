/*
 * Shows the win or lose menu and pauses scaled time by setting Time.timeScale to 0.
 */
using UnityEngine;
using Assets.Games.Poker.Game;

public class LoseWinController : MonoBehaviour
{
    public GameObject WinMenuGO;
    public GameObject LoseMenuGO;

    public void ShowWinMenu()
    {
        Time.timeScale = 0;
        WinMenuGO.SetActive(true);
    }

    public void ShowLoseMenu()
    {
        Time.timeScale = 0;
        LoseMenuGO.SetActive(true);
    }
}
