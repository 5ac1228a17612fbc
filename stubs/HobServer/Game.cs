// Stand-in of the HOB game server: persons, profiles and challenges in memory, and the answer to each request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using HOB.Domain;
using HOB.Net;
using HOB.Net.Messages;
using HOB.Net.Messages.GameChallange;
using HOB.Net.Messages.Login;
using HOB.Net.Messages.Person;
using HOB.Net.Messages.Turn;

namespace HobServer
{
    public partial class Server
    {
        private const int kRoundSeconds = 60;
        private const int kRounds = 3;
        private const int kPoints = 10;
        private static readonly string[] kCategories = { "countries", "cities", "fruits", "animals" };

        private readonly Random _random = new Random();
        private readonly Dictionary<string, Person> _persons = new Dictionary<string, Person>();
        private readonly Dictionary<string, PersonProfile> _profiles = new Dictionary<string, PersonProfile>();
        private readonly Dictionary<string, string> _emails = new Dictionary<string, string>();
        private readonly List<GameChallenge> _challenges = new List<GameChallenge>();
        private readonly Dictionary<string, Dictionary<string, List<string>>> _words =
            JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, List<string>>>>(
                File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "words.json")));

        // A missing person or challenge throws, and Handle answers OperationFault.
        private NetworkMessage Answer(Connection connection, NetworkMessage request)
        {
            switch (request)
            {
                case LoginMessage m:
                    return Login(connection, m);
                case FindUserByEmailMessage m:
                    // Login carries the e-mail in the client's encoding: the plain one checked here is tied to the person it creates.
                    connection.CheckedEmail = m.Email;
                    var known = _emails.TryGetValue(m.Email, out var userId);
                    return new FindUserByEmailResponseMessage { EmailStatus = known ? EmailStatus.Created : EmailStatus.None, UserId = userId };
                case GetPersonProfileMessage m:
                    return new GetPersonProfileResponseMessage { Person = Public(_persons[m.PlayerId]), Profile = _profiles[m.PlayerId] };
                case UpdatePersonNameMessage m:
                    _persons[connection.PersonId].Name = m.Name;
                    break;
                case UpdatePersonMessage m:
                    var person = _persons[m.Person.Id];
                    person.Name = m.Person.Name;
                    person.Avatar = m.Person.Avatar;
                    person.PictureUrl = m.Person.PictureUrl;
                    person.IsShowImage = m.Person.IsShowImage;
                    person.IsShowName = m.Person.IsShowName;
                    break;
                case FindChallengesMessage m:
                    return FindChallenges(m.PersonId);
                case CreateChallengeMessage m:
                    return CreateChallenge(m);
                case AcceptChallengeMessage m:
                    var accepted = Find(m.ChallengeId);
                    return new CreateChallengeResponseMessage { GameChallenge = accepted, Opponent = Public(Get(Other(accepted, connection.PersonId).PersonId)) };
                case DeleteChallengeMessage m:
                    var deleted = Find(m.ChallengeId);
                    if (m.VictoryReason == VictoryReason.ManualTermination)
                    {
                        deleted.GetPlayer(m.PersonId).Show = false;
                    }
                    else
                    {
                        var winner = Other(deleted, m.PersonId).PersonId;
                        deleted.VictoryReason = m.VictoryReason;
                        deleted.WinnerId = winner;
                        Push(winner, EventCode.GameOver, new GameOverMessage { VictoryReason = m.VictoryReason, Winner = Public(Get(winner)) });
                        Push(winner, EventCode.Update);
                    }
                    break;
                case StartChallengeMessage m:
                    var player = Find(m.ChallengeId).GetPlayer(m.PersonId);
                    if (player.StartMatchTime == 0)
                        player.StartMatchTime = DateTime.UtcNow.Ticks;
                    return new StartChallengeResponseMessage { SecondsLeft = SecondsLeft(player) };
                case UpdateChallengeMessage m:
                    return UpdateChallenge(m);
            }
            return new NetworkMessage();
        }

        private NetworkMessage Login(Connection connection, LoginMessage m)
        {
            var isNew = false;
            Person person;
            if (!string.IsNullOrEmpty(m.PlayerFacebookId))
            {
                person = Get(m.PlayerFacebookId);
                if (isNew = person == null)
                    person = Add(new Person(m.PlayerFacebookId) { Name = m.UserName, PictureUrl = m.PictureUrl });
            }
            else
            {
                if (string.IsNullOrEmpty(m.Email))
                    return new FaultMessage { Code = ErrorCode.AccessDenied };
                person = _persons.Values.FirstOrDefault(p => p.Email == m.Email);
                if (isNew = person == null)
                {
                    var id = string.IsNullOrEmpty(m.PlayerId) || _persons.ContainsKey(m.PlayerId) ? Guid.NewGuid().ToString() : m.PlayerId;
                    person = Add(new Person(id) { Name = m.UserName, PictureUrl = m.PictureUrl, Email = m.Email, Password = m.Password });
                    if (connection.CheckedEmail != null)
                        _emails[connection.CheckedEmail] = id;
                }
                else if (person.Password != m.Password)
                {
                    return new FaultMessage { Code = ErrorCode.AccessDenied };
                }
            }
            Bind(connection, person.Id);
            return new LoginResponseMessage { IsNew = isNew, Person = Public(person), Profile = _profiles[person.Id] };
        }

        private NetworkMessage FindChallenges(string personId)
        {
            var now = DateTime.UtcNow;
            var answer = new FindChallengesResponseMessage();
            foreach (var challenge in _challenges)
            {
                if (challenge.VictoryReason == VictoryReason.None && now - challenge.StartWaitingTime > TimeSpan.FromHours(24))
                {
                    var open = string.IsNullOrEmpty(challenge.Recipient.PersonId);
                    challenge.VictoryReason = open ? VictoryReason.OpponentNotFound : VictoryReason.TimeOut;
                    var ahead = challenge.Sender.Turn.CompareTo(challenge.Recipient.Turn);
                    challenge.WinnerId = open || ahead == 0 ? null : ahead > 0 ? challenge.Sender.PersonId : challenge.Recipient.PersonId;
                }
                if (challenge.Sender.PersonId != personId && challenge.Recipient.PersonId != personId)
                    continue;
                var player = challenge.GetPlayer(personId);
                var opponent = Other(challenge, personId);
                if (!player.Show)
                    continue;
                var info = new FindChallengeInfo
                {
                    Challenge = challenge,
                    SecondsToWait = (now - challenge.StartWaitingTime).TotalSeconds,
                    Player = Public(Get(personId)),
                    Opponent = Public(Get(opponent.PersonId))
                };
                (challenge.VictoryReason != VictoryReason.None ? answer.Finished : player.Turn <= opponent.Turn ? answer.YourTurns : answer.Waiting).Add(info);
            }
            return answer;
        }

        private NetworkMessage CreateChallenge(CreateChallengeMessage m)
        {
            var senderId = m.Sender.Id;
            Person opponent = null;
            GameChallenge challenge;
            if (string.IsNullOrEmpty(m.Opponent?.Id))
            {
                challenge = _challenges.FirstOrDefault(c => c.VictoryReason == VictoryReason.None && string.IsNullOrEmpty(c.Recipient.PersonId) &&
                    c.Sender.PersonId != senderId && c.Sender.Language == m.Language);
                if (challenge != null)
                {
                    challenge.Recipient.PersonId = senderId;
                    opponent = Get(challenge.Sender.PersonId);
                    Push(opponent.Id, EventCode.Update);
                }
                else
                {
                    challenge = NewChallenge(senderId, null, m.Language);
                }
            }
            else
            {
                opponent = Get(m.Opponent.Id) ?? Add(new Person(m.Opponent.Id) { Name = m.Opponent.Name, PictureUrl = m.Opponent.PictureUrl });
                challenge = NewChallenge(senderId, opponent.Id, m.Language);
                Push(opponent.Id, EventCode.Update);
            }
            return new CreateChallengeResponseMessage { GameChallenge = challenge, Opponent = Public(opponent) };
        }

        private NetworkMessage UpdateChallenge(UpdateChallengeMessage m)
        {
            var challenge = Find(m.ChallengeId);
            var player = challenge.GetPlayer(m.PersonId);
            if (challenge.VictoryReason != VictoryReason.None || player.Turn >= kRounds)
                return new FaultMessage { Code = ErrorCode.OperationFault };

            var letter = player.Letters[player.Turn];
            var answers = new[] { m.Move.Country, m.Move.City, m.Move.Fruit, m.Move.Animal };
            var results = new float[answers.Length];
            for (var i = 0; i < answers.Length; i++)
            {
                var word = answers[i]?.Trim().ToLowerInvariant();
                results[i] = string.IsNullOrEmpty(word) ? -1 :
                    word.StartsWith(letter.ToLowerInvariant()) && _words[kCategories[i]].TryGetValue(letter, out var words) && words.Contains(word) ? kPoints : 0;
            }
            var secondsLeft = SecondsLeft(player);
            var multiplier = (float)Math.Round(1 + secondsLeft / (double)kRoundSeconds, 2);
            var right = results.Count(r => r > 0);
            player.Scores.Add((int)Math.Round(right * kPoints * multiplier));
            player.Turn++;
            player.Move = m.Move;
            player.StartMatchTime = 0;
            challenge.LastMoveId = m.Id;
            challenge.StartWaitingTime = DateTime.UtcNow;

            var profile = _profiles[m.PersonId];
            if (right > 0)
            {
                var time = kRoundSeconds - secondsLeft;
                profile.FastestRightResponse = Math.Min(profile.FastestRightResponse, time);
                profile.AllRightResponseTime += time * right;
                profile.AllRightResponseCount += right;
            }
            if (challenge.IsGameFinished())
            {
                var draw = challenge.Sender.Score == challenge.Recipient.Score;
                challenge.VictoryReason = draw ? VictoryReason.Draw : VictoryReason.MuchScore;
                challenge.WinnerId = draw ? null : challenge.Sender.Score > challenge.Recipient.Score ? challenge.Sender.PersonId : challenge.Recipient.PersonId;
                foreach (var side in new[] { challenge.Sender, challenge.Recipient })
                {
                    var sideProfile = _profiles[side.PersonId];
                    sideProfile.GamesPlayed++;
                    sideProfile.CalculateUnbeatenRun(side.PersonId == challenge.WinnerId);
                    sideProfile.HightScore = Math.Max(sideProfile.HightScore, side.Score);
                }
            }
            Push(Other(challenge, m.PersonId).PersonId, EventCode.Update);
            return new TurnResponseMessage
            {
                CountryResult = results[0],
                CityResult = results[1],
                FruitResult = results[2],
                AnimalResult = results[3],
                Multiplier = multiplier,
                Challenge = challenge,
                Profile = profile
            };
        }

        private GameChallenge NewChallenge(string senderId, string recipientId, LanguageCode language)
        {
            var challenge = new GameChallenge(senderId, recipientId, language) { StartWaitingTime = DateTime.UtcNow };
            var letters = _words[kCategories[0]].Keys.Where(l => kCategories.All(c => _words[c].ContainsKey(l)))
                .OrderBy(l => _random.Next()).Take(kRounds).ToList();
            challenge.Sender.Letters = letters;
            challenge.Recipient.Letters = new List<string>(letters);
            _challenges.Add(challenge);
            return challenge;
        }

        private static int SecondsLeft(GameChallangePerson player)
        {
            if (player.StartMatchTime == 0)
                return kRoundSeconds;
            return Math.Max(0, kRoundSeconds - (int)TimeSpan.FromTicks(DateTime.UtcNow.Ticks - player.StartMatchTime).TotalSeconds);
        }

        private Person Add(Person person)
        {
            _persons[person.Id] = person;
            _profiles[person.Id] = new PersonProfile(person.Id);
            return person;
        }

        private Person Get(string id)
        {
            return id != null && _persons.TryGetValue(id, out var person) ? person : null;
        }

        private GameChallenge Find(string id)
        {
            return _challenges.First(c => c.Id == id);
        }

        private static GameChallangePerson Other(GameChallenge challenge, string personId)
        {
            return challenge.Sender.PersonId == personId ? challenge.Recipient : challenge.Sender;
        }

        // What other players may see of a person: no e-mail or password.
        private static Person Public(Person person)
        {
            return person == null ? null : new Person(person) { IsShowImage = person.IsShowImage, IsShowName = person.IsShowName };
        }
    }
}
