/*
 * Enumerates the network operations, from login and joining through profile edits to challenge
 * handling; values run from 0 in declaration order, so inserting a member shifts every later
 * number.
 */
namespace HOB.Net
{
    public enum OperationCode
    {
        Login,
        Join,
        Ready,
        OnReadyToNextLevel,
        Move,
        Resign,
        UnJoin,
        FindUserByEmail,
        GetPersonProfile,
        UpdatePersonName,
        FindAllChallenges,
        CreateChallenge,
        UpdateChallenge,
        DeleteChallenge,
        StartChallenge,
        AcceptChallenge,
        UpdatePersonPassword,
        UpdatePerson,
        RefreshChallenges,
        RefreshChallenge,
    }
}
