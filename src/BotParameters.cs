/*
 * Serializable tuning record for one bot type. BotsPokerInfos fills it through the constructor,
 * and BotPoker copies it field by field in its Awake. Field initializers run before the
 * constructor body, so the constructor arguments decide the final values; their defaults match the
 * initializers.
 */
using Assets.Games.Poker.Game;
using UnityEngine;

[System.Serializable]
public class BotParameters
{
    public BotParameters(BotType botType, float maxDelay = 4, float foldDangerLevel = 0.7f, float callDangerLevel = 0.3f, float raiseDangerLevel = 0.15f, float curCombinationKoef = 0.25f, float possibleCombinationKoef = 0.35f, float highBetKoef = 0.25f, float stageKoef = 0.25f,float minRaiseKoef = 1, float maxRaiseKoef = 3, float chanceToCharacterStep = 0.2f)
    {
        this.botType = botType;
        this.maxDelay = maxDelay;
        this.foldDangerLevel = foldDangerLevel;
        this.callDangerLevel = callDangerLevel;
        this.raiseDangerLevel = raiseDangerLevel;
        this.curCombinationKoef = curCombinationKoef;
        this.possibleCombinationKoef = possibleCombinationKoef;
        this.highBetKoef = highBetKoef;
        this.stageKoef = stageKoef;
        this.minRaiseKoef = minRaiseKoef;
        this.maxRaiseKoef = maxRaiseKoef;
        this.chanceToCharacterStep = chanceToCharacterStep;
    }

    public BotType botType;
    public float maxDelay = 4f;
    public float foldDangerLevel = 0.7f;
    public float callDangerLevel = 0.3f;
    public float raiseDangerLevel = 0.15f;
    public float curCombinationKoef = 0.25f;
    public float possibleCombinationKoef = 0.35f;
    public float highBetKoef = 0.25f;
    public float stageKoef = 0.25f;

    /// <summary>
    /// Private and not set by the constructor; BotPoker keeps its own ChanceToNotFold and
    /// ChanceToCheck.
    /// </summary>
    private float chanceToNotFold = 0.1f;
    private float chanceToCheck = 0.95f;

    public float minRaiseKoef = 1f;
    public float maxRaiseKoef = 3f;

    public float chanceToCharacterStep = 0.2f;
}
