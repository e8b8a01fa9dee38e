/*
 * Serializable record of the bank's money amount, its text label and its chip image object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.Games.Poker.Game;

[Serializable]
public class Bank
{
    public int bankMoney;
    public Text bankMoneyText;
    public GameObject chipImageGO;
}
