/*
 * Holds the pools of bot names and avatars and the per-type tuning table for poker bots.
 * GetBotInfo flips a coin for gender and draws a name and an avatar from the matching lists. Each
 * drawn entry is removed, so later bots on the same component get different ones. BotPoker reads
 * BotParams by bot type index in its Awake.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Games.Poker.Game
{
    /// <summary>
    /// Identity of one bot as handed out by GetBotInfo: gender flag, display name and avatar.
    /// </summary>
    [System.Serializable]
    public class BotPokerInfo
    {
        public bool IsMale;
        public string Name;
        public Sprite Avatar;
    }

    public class BotsPokerInfos : MonoBehaviour
    {
        /// <summary>
        /// Ten names per gender. A name is removed once handed out, so at most ten bots of one
        /// gender can be named before that list runs out.
        /// </summary>
        public List<string> FemaleNames = new List<string> { "Jill Glover", "Ronda Marsh", "Daisy Riley", "Emma Taylor", "Faith Wright", "Amy Hicks", "Jillian Shore", "Rosie Stone", "Lily Ferguson", "Gwen McKay  " };
        public List<string> MaleNames = new List<string> { "Jack Rhodes", "Thomas Hall", "Dave Brandt", "George Ward", "Stewart Fry", "Greg Roberts", "Walter Reid", "Vince Grand", "Mike Wilson", "Randall May" };

        /// <summary>
        /// Drawn and removed the same way as names, so each list needs an entry for every bot of
        /// that gender.
        /// </summary>
        public List<Sprite> FemaleAvatars;
        public List<Sprite> MaleAvatars;

        public List<BotParameters> BotParams;

        public BotsPokerInfos()
        {
            // One entry per bot type. Entry i is read for the type whose value is i, so reordering
            // this list changes which tuning each type gets. Unity applies any serialized
            // BotParams for this component after the constructor runs.
            this.BotParams = new List<BotParameters>
            {
                new BotParameters(BotType.Botanick, maxDelay:6f,
                    foldDangerLevel:0.7f,
                    callDangerLevel:0.3f,
                    raiseDangerLevel:0f,
                    curCombinationKoef:0.35f,
                    possibleCombinationKoef:0.35f,
                    highBetKoef:0.4f,
                    stageKoef:0.15f,
                    minRaiseKoef:1f,
                    maxRaiseKoef:4f,
                    chanceToCharacterStep:0.2f),

                new BotParameters(BotType.Agressor, maxDelay:4f,
                    foldDangerLevel:0.8f,
                    callDangerLevel:0.4f,
                    raiseDangerLevel:0f,
                    curCombinationKoef:0.4f,
                    possibleCombinationKoef:0.45f,
                    highBetKoef:0.2f,
                    stageKoef:0.2f,
                    minRaiseKoef:3f,
                    maxRaiseKoef:9f,
                    chanceToCharacterStep:0.2f),

                new BotParameters(BotType.Tight, maxDelay:5f,
                    foldDangerLevel:0.7f,
                    callDangerLevel:0.3f,
                    raiseDangerLevel:0f,
                    curCombinationKoef:0.35f,
                    possibleCombinationKoef:0.3f,
                    highBetKoef:0.3f,
                    stageKoef:0.25f,
                    minRaiseKoef:2f,
                    maxRaiseKoef:6f,
                    chanceToCharacterStep:0.2f),

                new BotParameters(BotType.CheckMan, maxDelay:5f,
                    foldDangerLevel:0.65f,
                    callDangerLevel:0.3f,
                    raiseDangerLevel:0f,
                    curCombinationKoef:0.4f,
                    possibleCombinationKoef:0.3f,
                    highBetKoef:0.25f,
                    stageKoef:0.2f,
                    minRaiseKoef:1f,
                    maxRaiseKoef:4.5f,
                    chanceToCharacterStep:0.2f),

                new BotParameters(BotType.Fish, maxDelay:6f,
                    foldDangerLevel:0.65f,
                    callDangerLevel:0.2f,
                    raiseDangerLevel:0f,
                    curCombinationKoef:0.35f,
                    possibleCombinationKoef:0.35f,
                    highBetKoef:0.4f,
                    stageKoef:0.15f,
                    minRaiseKoef:1f,
                    maxRaiseKoef:4f,
                    chanceToCharacterStep:0.2f),

                new BotParameters(BotType.BluffMan, maxDelay:4f,
                    foldDangerLevel:0.75f,
                    callDangerLevel:0.45f,
                    raiseDangerLevel:0f,
                    curCombinationKoef:0.35f,
                    possibleCombinationKoef:0.45f,
                    highBetKoef:0.15f,
                    stageKoef:0.15f,
                    minRaiseKoef:4f,
                    maxRaiseKoef:10f,
                    chanceToCharacterStep:0.2f)
            };
        }


        public BotPokerInfo GetBotInfo()
        {
            // Random.Range(0, 2) returns 0 or 1, giving an even chance of a male bot.
            var botPokerInfo = new BotPokerInfo { IsMale = Random.Range(0, 2) == 1 };
            return GetInfo(botPokerInfo, botPokerInfo.IsMale ? MaleNames : FemaleNames, botPokerInfo.IsMale ? MaleAvatars : FemaleAvatars);
        }

        private static BotPokerInfo GetInfo(BotPokerInfo botPokerInfo, IList<string> names, IList<Sprite> avatars)
        {
            // Name and avatar indices are drawn separately, so names and avatars pair differently
            // each time. Once a list is empty, Random.Range(0, 0) returns 0 and indexing it
            // throws.
            var randInd = Random.Range(0, names.Count);
            botPokerInfo.Name = names[randInd];
            // Removing from the lists passed in changes this component's own lists, so draws never
            // repeat within its lifetime.
            names.RemoveAt(randInd);
            randInd = Random.Range(0, avatars.Count);
            botPokerInfo.Avatar = avatars[randInd];
            avatars.RemoveAt(randInd);
            return botPokerInfo;
        }
    }
}
