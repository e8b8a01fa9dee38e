/*
 * Counts the known board and hole cards by value and by suit, then tries the ranks from best to
 * worst and keeps the first one whose missing cards fit into the board cards still to come. The
 * result is stored in curCombinationRange rather than returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Games.Poker.Game
{
    /// <summary>
    /// Finds the best rank (CombinationsController's 0 to 9) that the known cards can still reach
    /// with the board cards to come. playerCards may be null, to rate the board alone.
    /// </summary>
    public class PossibleCombinationsController : MonoBehaviour
    {
        private static readonly int[] Values = Enumerable.Range(0, 13).ToArray();
        private static readonly int[] Suits = Enumerable.Range(0, 4).ToArray();

        // Every run of five values, the wheel (ace to five) first and ten to ace last.
        private static readonly int[][] Streets = new[] { new[] { 12, 0, 1, 2, 3 } }
            .Concat(Enumerable.Range(0, 9).Select(start => Enumerable.Range(start, 5).ToArray())).ToArray();

        /// <summary>
        /// Stays -1 until CheckCombinations first runs.
        /// </summary>
        public int curCombinationRange = -1;

        public void CheckCombinations(List<Card> playerCards, List<Card> boardCards)
        {
            // Board cards still to be dealt: an empty board gives 5 and a flop of 3 gives 2.
            int toCome = 5 - boardCards.Count;
            var known = new List<Card>(boardCards);
            if (playerCards != null)
            {
                known.AddRange(playerCards);
            }

            var counts = new int[13];
            var suitCounts = new int[4];
            var has = new bool[4, 13];
            foreach (Card card in known)
            {
                counts[(int)card.value]++;
                suitCounts[(int)card.suit]++;
                has[(int)card.suit, (int)card.value] = true;
            }

            // A target counts as reachable when the cards it lacks fit into the cards still to
            // come.
            Func<int, bool> can = missing => missing <= toCome;
            Func<int, int, int> need = (have, want) => Math.Max(0, want - have);
            // Ordered pairs of distinct values (13 × 12 = 156). Order matters for the full house,
            // which needs three of the first value and two of the second.
            var pairs = (from a in Values from b in Values where a != b select new[] { a, b }).ToList();

            // Only the last street, ten to ace, in one suit counts as a royal flush.
            if (Suits.Any(s => can(Streets.Last().Count(v => !has[s, v]))))
                curCombinationRange = 9;
            else if (Suits.Any(s => Streets.Any(street => can(street.Count(v => !has[s, v])))))
                curCombinationRange = 8;
            else if (Values.Any(v => can(need(counts[v], 4))))
                curCombinationRange = 7;
            else if (pairs.Any(p => can(need(counts[p[0]], 3) + need(counts[p[1]], 2))))
                curCombinationRange = 6;
            else if (Suits.Any(s => can(need(suitCounts[s], 5))))
                curCombinationRange = 5;
            else if (Streets.Any(street => can(street.Count(v => counts[v] == 0))))
                curCombinationRange = 4;
            else if (Values.Any(v => can(need(counts[v], 3))))
                curCombinationRange = 3;
            else if (pairs.Any(p => can(need(counts[p[0]], 2) + need(counts[p[1]], 2))))
                curCombinationRange = 2;
            else if (Values.Any(v => can(need(counts[v], 2))))
                curCombinationRange = 1;
            else
                curCombinationRange = 0;
        }
    }
}
