/*
 * Drives a poker bot's decisions. Awake picks a random bot type and copies its tuning from
 * BotsPokerInfos. MakeStep schedules Step after a random delay, and Step scores the situation as a
 * DangerLevel from the hand combinations, the betting stage and the bets. It then chooses check,
 * call, raise, fold or all-in through the shared PlayersController, reading all game state from
 * the GamePokerController singleton. A higher DangerLevel means more cautious play.
 */
using UnityEngine;

namespace Assets.Games.Poker.Game
{
    public class BotPoker : MonoBehaviour
    {
        private PlayerPoker _player;
		public BotType BotType;
		public float DangerLevel;
		public float MaxDelay = 4f;
		public float FoldDangerLevel = 0.7f;
		public float CallDangerLevel = 0.3f;
		public float RaiseDangerLevel = 0.15f;
		public float CurCombinationKoef = 0.25f;
		public float PossibleCombinationKoef = 0.35f;
		public float HighBetKoef = 0.25f;
		public float StageKoef = 0.25f;

	    public readonly float ChanceToNotFold = 0.1f;
	    public readonly float ChanceToCheck = 0.95f;

		public float MinRaiseKoef = 1f;
		public float MaxRaiseKoef = 3f;

		public float ChanceToCharacterStep = 0.2f;
		public float CharacterStepKoef = 0.3f;

        private void Awake()
        {
            _player = GetComponent<PlayerPoker>();
            // Random.Range with ints excludes the upper bound, so the index covers every BotParams
            // entry. Entry i must hold the parameters for the type with value i, since it is read
            // back by (int)BotType. MaxDelay and CharacterStepKoef are not copied and keep their
            // inspector values.
            BotType = (BotType)Random.Range(0, GamePokerController.Instance.PlayersController.BotsPokerInfos.BotParams.Count);
            _player.DebugTypeText.text = BotType.ToString();

            FoldDangerLevel = GamePokerController.Instance.PlayersController.BotsPokerInfos.BotParams[(int)BotType].foldDangerLevel;
            CallDangerLevel = GamePokerController.Instance.PlayersController.BotsPokerInfos.BotParams[(int)BotType].callDangerLevel;
            RaiseDangerLevel = GamePokerController.Instance.PlayersController.BotsPokerInfos.BotParams[(int)BotType].raiseDangerLevel;
            CurCombinationKoef = GamePokerController.Instance.PlayersController.BotsPokerInfos.BotParams[(int)BotType].curCombinationKoef;
            PossibleCombinationKoef = GamePokerController.Instance.PlayersController.BotsPokerInfos.BotParams[(int)BotType].possibleCombinationKoef;
            HighBetKoef = GamePokerController.Instance.PlayersController.BotsPokerInfos.BotParams[(int)BotType].highBetKoef;
            StageKoef = GamePokerController.Instance.PlayersController.BotsPokerInfos.BotParams[(int)BotType].stageKoef;
			MinRaiseKoef = GamePokerController.Instance.PlayersController.BotsPokerInfos.BotParams[(int)BotType].minRaiseKoef;
			MaxRaiseKoef = GamePokerController.Instance.PlayersController.BotsPokerInfos.BotParams[(int)BotType].maxRaiseKoef;
	        ChanceToCharacterStep = GamePokerController.Instance.PlayersController.BotsPokerInfos.BotParams[(int)BotType].chanceToCharacterStep;
        }

        public void MakeStep()
        {
            // Invoke finds the method by its name, so renaming Step breaks this call. The delay is
            // drawn between 2 seconds and MaxDelay.
            Invoke("Step", Random.Range(2f, MaxDelay));
        }

        public void Step()
        {
            GamePokerController.Instance.CombinationsController.CheckCombinations(_player.Cards, GamePokerController.Instance.DeckPoker.Cards);
            // The base level starts at 1, falls with the strength of the current combination and
            // rises with the stage. Example with CurCombinationKoef 0.35 and StageKoef 0.15: range
            // 1 at stage 0 gives 1 - 1/7*0.35 + 0 = 0.95.
            DangerLevel = 1f - GamePokerController.Instance.CombinationsController.curCombinationRange / 7f * CurCombinationKoef + (GamePokerController.Instance.curStageId / 2f) * StageKoef;
            // Before stage 3 the possible combinations lower the level further, and earlier stages
            // weigh more through (3 - stage). From stage 3 on, the current-combination term is
            // subtracted a second time.
            if (GamePokerController.Instance.curStageId < 3)
            {
                GamePokerController.Instance.PossibleCombinationsController.CheckCombinations(_player.Cards, GamePokerController.Instance.DeckPoker.Cards);
                DangerLevel -= GamePokerController.Instance.PossibleCombinationsController.curCombinationRange / 7f * PossibleCombinationKoef + (3 - GamePokerController.Instance.curStageId) / 2f * StageKoef;
            }
            else
            {
                DangerLevel -= GamePokerController.Instance.CombinationsController.curCombinationRange / 7f * CurCombinationKoef + GamePokerController.Instance.curStageId / 2f * StageKoef;
            }

			if (GamePokerController.Instance.curStageId > 0)
			{
				// Passing null checks the shared cards alone. This overwrites
				// PossibleCombinationsController's result, so it has to come after the read above.
				// If the bot's combination is at least as strong as what the board alone offers,
				// the bot becomes less cautious.
				GamePokerController.Instance.PossibleCombinationsController.CheckCombinations(null, GamePokerController.Instance.DeckPoker.Cards);
				if (GamePokerController.Instance.CombinationsController.curCombinationRange >= GamePokerController.Instance.PossibleCombinationsController.curCombinationRange)
				{
					DangerLevel -= StageKoef;
				}
			}

            // With no bet yet the full HighBetKoef is subtracted. Otherwise only the share of the
            // highest bet the bot has already put in is subtracted; for example, 50 of 100 with
            // HighBetKoef 0.4 subtracts 0.2.
            if (GamePokerController.Instance.CurHighestBet == 0)
            {
                DangerLevel -= HighBetKoef;
            }
            else
            {
                DangerLevel -= _player.BetMoney / (float)GamePokerController.Instance.CurHighestBet * HighBetKoef;
            }

            // A highest bet above half the bot's remaining money raises caution.
            if (GamePokerController.Instance.CurHighestBet > _player.AllMoney * 0.5f)
            {
                DangerLevel += HighBetKoef;
            }

            // Each all-in player adds 0.01 to the level.
            DangerLevel += GamePokerController.Instance.PlayersController.AllInCount * 0.01f;

            // Botanick, CheckMan, Fish and any other type take the cautious path. Agressor, Tight
            // and BluffMan take the aggressive one.
            switch (BotType)
            {
                case BotType.Botanick:
                    BotanickBotStep();
                    break;
                case BotType.Agressor:
                    AgressorBotStep();
                    break;
                case BotType.Tight:
                    AgressorBotStep();
                    break;
                case BotType.CheckMan:
                    BotanickBotStep();
                    break;
                case BotType.Fish:
                    BotanickBotStep();
                    break;
                case BotType.BluffMan:
                    AgressorBotStep();
                    break;
                default:
                    BotanickBotStep();
                    break;
            }
        }

        private void BotanickBotStep()
        {
            // With probability ChanceToCharacterStep the level rises by CharacterStepKoef before
            // the decision.
            if (Random.value <= ChanceToCharacterStep)
            {
                DangerLevel += CharacterStepKoef;
            }
            BotStep();
        }

        private void AgressorBotStep()
        {
            // Same chance, but here the level falls, which makes a raise more likely.
            if (Random.value <= ChanceToCharacterStep)
            {
                DangerLevel -= CharacterStepKoef;
            }
            BotStep();
        }

        private void BotStep()
        {
            // In the fold band the bot checks 95% of the time when its bet already matches. When
            // that check is not taken, it folds with 90% chance. The remaining cases fall through
            // to a call whenever FoldDangerLevel is at least CallDangerLevel.
            if (DangerLevel >= FoldDangerLevel)
            {
                if (GamePokerController.Instance.CurHighestBet == _player.BetMoney && Random.value <= ChanceToCheck)
                {
                    GamePokerController.Instance.PlayersController.Check();
                    return;
                }

                else if (Random.value > ChanceToNotFold)
                {
                    GamePokerController.Instance.PlayersController.Fold();
					return;
                }
            }

            if (DangerLevel >= CallDangerLevel)
            {
                Call();
                return;
            } 
            if (DangerLevel < CallDangerLevel)
            {
                var raise = 0;
                float bigBlinds;
                // When facing a bet, raise starts as the amount needed to match it, and the raise
                // range is shifted down by MinRaiseKoef.
                if (GamePokerController.Instance.CurHighestBet > _player.BetMoney)
                {
                    raise = GamePokerController.Instance.CurHighestBet - _player.BetMoney;
                    bigBlinds = 2f - DangerLevel + Random.Range(0, MaxRaiseKoef - MinRaiseKoef);
                }

                else
                {
					bigBlinds = 2f - DangerLevel + Random.Range(MinRaiseKoef, MaxRaiseKoef);
                }

                // The raise is a whole number of big blinds, truncated. Example: DangerLevel 0.1
                // and a random 2.5 give 4.4, so 4 big blinds.
                raise += (int)bigBlinds * GamePokerController.Instance.BigBlind;

                // A raise the bot cannot afford becomes all-in only when the level is below zero;
                // otherwise the bot just calls.
                if (raise > _player.AllMoney)
                {
                    if (DangerLevel < 0)
                    {
                        GamePokerController.Instance.PlayersController.AllIn();
                    }
                    else
                    {
                        Call();
                    }
                    return;
                }
				GamePokerController.Instance.PlayersController.BotRaise(raise);
            }
            else
            {
                GamePokerController.Instance.PlayersController.Fold();
            }
        }

        /// <summary>
        /// Checks when the bet is already matched and calls when BetMoney plus AllMoney covers the
        /// highest bet. Goes all-in when they do not cover it.
        /// </summary>
        private void Call()
        {
            if (GamePokerController.Instance.CurHighestBet == _player.BetMoney)
            {
                GamePokerController.Instance.PlayersController.Check();
            }
            else if (GamePokerController.Instance.CurHighestBet <= _player.BetMoney + _player.AllMoney)
            {
                GamePokerController.Instance.PlayersController.Call();
            }
            else if (GamePokerController.Instance.CurHighestBet > _player.BetMoney + _player.AllMoney)
            {
                GamePokerController.Instance.PlayersController.AllIn();
            }
        }
    }
}
