/*
 * Drives the game end to end around the friends screen: each test starts a HobServer.Server, signs
 * players in under Facebook ids and steers them with Do commands (click, type, wait), then checks
 * lines of the shown UI with WaitFor or polls a condition with Until. Paths and quoted texts in
 * those lines come from the constants below, joined with a child name and often a text="..."
 * match. Two players on one server check that a challenge reaches the friend and that reject and
 * accept lead on. Other tests check invites, the picture cache, the search filter and a failed
 * picture load, and the last runs a word list tool for one frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Facebook.Unity;
using SyroLio.Net.PictureLoader;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace HOB.Tests.Jobs
{
    public class FriendsJobsTests
    {
        private const string kFriends = "MainMenu/View/PlayerButtons/FriendListButton";
        private const string kRow = "FriendsList/View/FriendList/_mgList/_scroll/Content/FriendListElement";
        private const string kStart = "FriendsList/View/SelectLanguagePopUp/_startButton";
        private const string kSearch = "FriendsList/View/SearchField";
        private const string kChallenge = "MainMenu/View/ElementsParent/GameChallengeComponent";
        /// <summary>
        /// Shown on the game screen once a round is being played; both the challenger and the
        /// friend who accepts wait on it.
        /// </summary>
        private const string kRound = "GameScreenComponent/categories0/Label text=\"Country\"";

        // From the main menu, once its buttons listen (after the challenge list came): the friends screen.
        private static void OpenFriends(Player player, string button = kFriends)
        {
            // Clicks again on every try, because an early click does nothing; the loop ends once
            // Do returns a non-empty list and Show has a FriendsList/View line, or when 20 runs
            // out.
            player.Until(() => player.Do("click " + button).Count > 0 && player.Show().Contains("FriendsList/View"), 20);
        }

        // From the main menu: the friends screen, the first row's button, Start.
        private static void ChallengeFirstFriend(Player player, string name, string button = kFriends)
        {
            OpenFriends(player, button);
            // Waits until the named friend is listed, since the row's buttons are clicked right
            // after and the first row is taken to be that friend.
            player.WaitFor(10, kRow + "/_name text=\"" + name + "\"");
            player.Do("click " + kRow + "/_challange", "click " + kStart);
        }

        /// <summary>
        /// Searched afresh on each call, so a polling Until also sees rows created after it began.
        /// </summary>
        private static List<RemotePictureComponent> Pictures()
        {
            return SceneManager.GetRootObjects().SelectMany(r => r.GetComponentsInChildren<RemotePictureComponent>()).ToList();
        }

        private static byte[] Shown(RemotePictureComponent picture)
        {
            // Null while the texture is not a Texture2D; the tests compare these bytes with the
            // cached files, so a stray null fails the Until rather than throwing.
            return (picture.Image.texture as Texture2D)?.EncodeToJPG();
        }

        [Fact]
        public void ChallengedFriendGetsTheChallengeWhileTheChallengerPlays()
        {
            using (var server = HobServer.Server.Start(0))
            using (var anna = new Player(server, facebookUser: "100001"))
            {
                anna.SignInWithFacebook();
                // Starts from the friends challenge button of the start game block instead of the
                // friend list button used elsewhere.
                ChallengeFirstFriend(anna, "Ben Carter", "MainMenu/View/StartGameButtons/FriendsChallenge/Button");
                anna.WaitFor(10, "ProgressScreenCreator/OpponentFrame/_name text=\"Ben Carter\"");
                anna.Do("click Game/View/ProgressScreenCreator/Next");
                anna.WaitFor(10, kRound);
                // Ben signs in only after Anna's round is running, so the challenge must already
                // be waiting for him when he arrives.
                using (var ben = new RemotePlayer(server, facebookUser: "100002"))
                {
                    ben.SignInWithFacebook();
                    ben.WaitFor(10, kChallenge + "/_opponentName text=\"Anna Berg\"");
                    // A second check with a short wait: the challenge shown to Ben must offer a
                    // reject button.
                    ben.WaitFor(1, kChallenge + "/_yourTurnButtonsBlock/_reject button");
                }
            }
        }

        [Fact]
        public void RejectEndsTheChallengeAndAcceptPlaysTheRound()
        {
            using (var server = HobServer.Server.Start(0))
            using (var ben = new RemotePlayer(server, facebookUser: "100002"))
            using (var anna = new Player(server, facebookUser: "100001"))
            {
                // Ben signs in before Anna challenges him, so he is on line when the challenge is
                // sent.
                ben.SignInWithFacebook();
                anna.SignInWithFacebook();
                ChallengeFirstFriend(anna, "Ben Carter");
                anna.WaitFor(10, "ProgressScreenCreator/Next");
                ben.WaitFor(10, kChallenge + "/_yourTurnButtonsBlock");
                ben.Do("click " + kChallenge + "/_yourTurnButtonsBlock/_reject");
                // A rejection ends the challenge as a win for Anna, shown on her report screen.
                anna.WaitFor(20, "GameReportScreenComponent/time text=\"You won!\"");
                anna.Do("wait 0.5", "click Game/View/GameReportScreenComponent/homeBigButton");
                // Back on the menu the finished challenge carries a remove control; opening its
                // panel tells why it ended.
                anna.WaitFor(10, kChallenge + "/_remove");
                anna.Do("click " + kChallenge + "/_panel");
                anna.WaitFor(5, "MessageDialog/_message text=\"Ben Carter rejected your challenge\"");

                // The same friend can be challenged again after a rejection; this time Ben accepts
                // and lands in the round.
                ChallengeFirstFriend(anna, "Ben Carter");
                ben.WaitFor(10, kChallenge + "/_yourTurnButtonsBlock");
                ben.Do("click " + kChallenge + "/_yourTurnButtonsBlock/_accept");
                ben.WaitFor(10, kRound);
            }
        }

        [Fact]
        public void RequestFriendsListsInvitableFriendsAndInviteSendsAnAppRequest()
        {
            using (var server = HobServer.Server.Start(0))
            using (var anna = new Player(server, facebookUser: "100001"))
            {
                anna.SignInWithFacebook();
                OpenFriends(anna);
                // Before the request the first row is a friend who can be challenged; after it,
                // Emma Fischer fills a second row and the first row turns into an invite.
                anna.WaitFor(10, kRow + "/_label text=\"Challenge\"");
                anna.Do("click FriendsList/View/RequestFriends");
                anna.WaitFor(10, kRow + "#2/_name text=\"Emma Fischer\"");
                anna.WaitFor(1, kRow + "/_label text=\"Invite\"");
                anna.Do("click " + kRow + "/_challange", "click " + kStart);
                IGraphResult requests = null;
                // Asks who user 100004 got requests from, so the first invitable row is expected
                // to be that user.
                FB.API("100004/apprequests", HttpMethod.GET, r => requests = r);
                // Gives an asynchronous answer time to set requests before it is read below.
                anna.Do("wait 0.1");
                // The answer's data is a list of request dictionaries; one of them must come from
                // Anna, id 100001.
                var sent = ((List<object>)requests.ResultDictionary["data"]).Cast<Dictionary<string, object>>();
                Assert.Contains(sent, r => ((Dictionary<string, object>)r["from"])["id"].Equals("100001"));
            }
        }

        [Fact]
        public void PicturesAreDownloadedOnceIntoTheCacheAndShown()
        {
            using (var server = HobServer.Server.Start(0))
            using (var anna = new Player(server, facebookUser: "100001"))
            {
                anna.SignInWithFacebook();
                OpenFriends(anna);
                anna.WaitFor(10, kRow + "#2/_name");
                // Both rows must show a non-empty image before the cache folder is looked at.
                anna.Until(() => Pictures().Count == 2 && Pictures().All(p => Shown(p)?.Length > 0), 20);
                var cached = Directory.GetFiles(Path.Combine(anna.Data, "LoadedPictures"));
                Assert.Equal(2, cached.Length);
                // Each picture is compared with cached[0] only, so this holds because both
                // friends' pictures have the same bytes.
                Assert.All(Pictures(), p => Assert.Equal(File.ReadAllBytes(cached[0]), Shown(p)));

                // Overwrites every cached file with three bytes; seeing exactly three bytes after
                // reopening proves the pictures were read from the cache, not downloaded again.
                foreach (var file in cached)
                    File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
                anna.Do("click FriendsList/View/BackButton");
                OpenFriends(anna);
                anna.WaitFor(10, kRow + "#2/_name");
                anna.Until(() => Pictures().Count == 2 && Pictures().All(p => Shown(p)?.Length == 3), 20);
            }
        }

        [Fact]
        public void SearchFieldFiltersTheFriendsByName()
        {
            using (var server = HobServer.Server.Start(0))
            using (var anna = new Player(server, facebookUser: "100001"))
            {
                anna.SignInWithFacebook();
                OpenFriends(anna);
                anna.WaitFor(10, kRow + "#2/_name text=\"Clara Diaz\"");
                // The upper-case CLA still finds Clara Diaz, so the filter ignores case; the wait
                // lets the list rebuild.
                anna.Do("type " + kSearch + " CLA", "wait 0.5");
                anna.WaitFor(1, kRow + "/_name text=\"Clara Diaz\"");
                // No line may name Ben Carter or a second row, so Clara is the only row left.
                Assert.DoesNotContain(anna.Show(), l => l.Contains("Ben Carter") || l.Contains(kRow + "#2"));
                // Typing no text empties the field, and the full list comes back with Clara in the
                // second row again.
                anna.Do("type " + kSearch, "wait 0.5");
                anna.WaitFor(1, kRow + "#2/_name text=\"Clara Diaz\"");
            }
        }

        [Fact]
        public void PictureThatFailsToDownloadShowsTheDefaultAndCanBeLoadedLater()
        {
            using (var server = HobServer.Server.Start(0))
            using (var anna = new Player(server))
            {
                // Nothing exists at this path yet, so the first load must fail.
                var file = Path.Combine(anna.Data, "late.png");
                var picture = new GameObject("Picture").AddComponent<RemotePictureComponent>();
                UnityEngine.Object.DontDestroyOnLoad(picture.gameObject);
                SceneFiller.Fill(picture.gameObject);
                picture.LoadPicture("file://" + file, 80);
                // The texture right after LoadPicture is the default; clearing it lets Until see
                // when the failed load sets a texture again, which must be that same default.
                var fallback = picture.Image.texture;
                picture.Image.texture = null;
                anna.Until(() => picture.Image.texture != null, 20);
                Assert.Same(fallback, picture.Image.texture);

                // With the file now present, a second load of the same address must show its three
                // bytes.
                File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
                picture.LoadPicture("file://" + file, 80);
                anna.Until(() => Shown(picture)?.Length == 3, 20);
            }
        }

        [Fact]
        public void WordListToolSavesTheLetterGroupedMapInStreamingAssets()
        {
            var saved = Path.Combine(Application.streamingAssetsPath, "animalsPathee.json");
            // Keeps the delete and the write inside the test output folder.
            Assert.StartsWith(AppContext.BaseDirectory, saved);
            File.Delete(saved);
            PlayerLoop.Reset();
            new GameObject("Tool").AddComponent<global::Test>();
            // One frame lets the tool write its file; the Reset on each side keeps other objects
            // from running in that frame or afterwards.
            PlayerLoop.Frame();
            PlayerLoop.Reset();
            // Reads the cities entry of a map from list name to first letter to words.
            var map = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, List<string>>>>(File.ReadAllText(saved))["cities"];
            // Words keep their order rather than being sorted: elg comes before ekorn, although
            // ekorn sorts first.
            Assert.Equal(new[] { "elg", "ekorn", "esel" }, map["E"]);
            Assert.Equal(new[] { "ørn", "øgle" }, map["Ø"]);
        }
    }
}
