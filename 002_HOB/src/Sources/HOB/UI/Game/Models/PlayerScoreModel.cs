/*
 * An observable model holding a single integer score.
 */
namespace Sources.HOB.UI.Game.Models
{
    using global::SyroLio.Core;

    public class PlayerScoreModel : Observable
    {
        public int Score;
    }
}
