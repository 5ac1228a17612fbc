/*
 * Where a player currently is: the lobby, a game, or the tutorial.
 */
namespace HOB.Net.Messages.Login
{
    public enum PlayerLocation
    {
        Lobby,
        Game,
        Tutorial
    }
}
