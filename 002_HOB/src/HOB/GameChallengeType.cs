/*
 * Names the three challenge groups, matching the three lists of the find response.
 */
namespace HOB
{
    public enum GameChallengeType
    {
        YourTurn,
        Waiting,
        Finished
    }
}
