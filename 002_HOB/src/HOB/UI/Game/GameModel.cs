/*
 * Observable state for one game, shared by the scene view and the states: both scores, the
 * previous scores, a multiplier, the round letter, the opponent and one word entry per category.
 */
namespace HOB.UI.Game
{
    using System.Collections.Generic;
    using Domain;
    using SyroLio.Core;
    using Models;

    public class GameModel : Observable
    {
        public float Score;
        public float OpponentScore;
        public float PrevScore;
        public float PrevOpponentScore;
        public float Multiplier;
        public string Letter;
        public Person Opponent;

        public List<Words> currentWords = new List<Words>();
    }
}
