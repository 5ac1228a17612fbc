/*
 * Names of the sound effects the game can play.
 */
namespace HOB
{
    public enum SoundEffect
    {
        Click,
        EnterText,
        LetterCount,
        Lose,
        LoseStep,
        PointsCountUp,
        Timer,
        Win,
        WinStep
    }
}
