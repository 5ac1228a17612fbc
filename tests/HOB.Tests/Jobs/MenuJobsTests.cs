/*
 * Drives the main menu around challenges, each test against its own server: the list row and its
 * sections, continuing rounds from a row, removing a finished challenge, the profile, settings,
 * the leaderboard buttons and the account password screen. Most tests end a round with
 * PlayRoundAndGoHome so the menu list is up again, and Continue reopens the row's progress screen
 * before playing on. Restarting a Player on a saved data folder shows what stays across runs.
 * Sections reports which of the YourTurn, Waiting and Finished headings are shown, and OpenAccount
 * signs in and opens the password screen. Checks read screen lines, the settings file and captured
 * log output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using HOB.UI.Profile;
using Xunit;

namespace HOB.Tests.Jobs
{
    public class MenuJobsTests
    {
        private const string kMenu = "MainMenu/View/";
        /// <summary>
        /// This row path has no trailing slash, so children are appended with a leading slash, and
        /// the bare path waits for the row itself.
        /// </summary>
        private const string kRow = kMenu + "ElementsParent/GameChallengeComponent";
        private const string kSettings = "Settings/View/";
        private const string kPassword = "Account/View/ChangePassword/";
        private const string kNext = "Game/View/ProgressScreen/Next";
        private const string kCreatorNext = "Game/View/ProgressScreenCreator/Next";

        // Plays the round (after pressing next, when given) with a right country for its letter, then goes home.
        private static void PlayRoundAndGoHome(IPlayer player, string next = null, string home = "homeSmallButton")
        {
            // The 1 is the count of right answers; the report's home button then returns to the
            // menu, and waiting for a row shows the list has been rebuilt.
            player.PlayRound(next, 1);
            player.ClickWhenEnabled("Game/View/GameReportScreenComponent/" + home);
            player.WaitFor(10, kRow);
        }

        private static string[] Sections(Player player)
        {
            // Contains needs a shown line that is exactly the heading path, so a child of a
            // heading does not count; the result keeps the fixed YourTurn, Waiting, Finished order
            // and is empty when no heading shows.
            var shown = player.Show();
            return new[] { "YourTurn", "Waiting", "Finished" }.Where(s => shown.Contains(kMenu + s)).ToArray();
        }

        [Fact]
        public void ChallengeListShowsRowAndRefreshesOnUpdate()
        {
            using (var server = HobServer.Server.Start(0))
            using (var ann = new Player(server))
            {
                ann.SignInByEmail("ann@example.com");
                ann.StartRandom();
                PlayRoundAndGoHome(ann, kCreatorNext);
                // After the creator's round the challenge waits for an opponent, so only Waiting
                // shows and the row has no turn buttons.
                Assert.Equal(new[] { "Waiting" }, Sections(ann));
                Assert.DoesNotContain(ann.Show(), l => l.StartsWith(kRow + "/_yourTurnButtonsBlock"));
                ann.WaitFor(1, kRow + "/_opponentName text=\"Random player\"");
                ann.WaitFor(1, kRow + "/_opponentScore text=\"0\"");
                // After one right answer the player's own score must not be 0, while the opponent
                // still has 0 and the turn count is 1.
                Assert.DoesNotContain("text=\"0\"", ann.WaitFor(1, kRow + "/_playerScore text=\""));
                ann.WaitFor(1, kRow + "/_turnCount text=\"1\"");
                ann.WaitFor(1, kRow + "/_timer text=\"2");
                // bob pairs with ann's open challenge from a separate host, and ann's list updates
                // to his name without her reloading it.
                using (var bob = new RemotePlayer(server))
                {
                    bob.SignInByEmail("bob@example.com");
                    bob.StartRandom();
                }
                ann.WaitFor(5, kRow + "/_opponentName text=\"bob\"");
            }
        }

        // Continues a challenge from its row in the list: its progress screen, then (when playing) Next and the round.
        private static void Continue(IPlayer player, bool play = true, string home = "homeSmallButton")
        {
            // Clicking the row's panel opens the progress screen, whose first row shows a round
            // title before Next is pressed.
            player.Do("click " + kRow + "/_panel");
            player.WaitFor(10, "Game/View/ProgressScreen/Progreses0/_round text=\"Round");
            if (play)
                PlayRoundAndGoHome(player, kNext, home);
        }

        [Fact]
        public void ContinueFromListOpensRoundProgressAndResult()
        {
            using (var server = HobServer.Server.Start(0))
            {
                string annData, bobData;
                using (var ann = new Player(server))
                {
                    annData = ann.Data;
                    ann.SignInByEmail("ann@example.com");
                    ann.StartRandom();
                    PlayRoundAndGoHome(ann, kCreatorNext);
                    Continue(ann, false);
                    // ann has played round one, so when she continues, Next stays disabled until
                    // an opponent plays.
                    ann.WaitFor(10, kNext, "button (disabled)");
                }
                using (var bob = new Player(server))
                {
                    bobData = bob.Data;
                    bob.SignInByEmail("bob@example.com");
                    bob.StartRandom();
                    PlayRoundAndGoHome(bob, kNext);
                    // bob pairs with ann's challenge, plays round one, then continues straight
                    // into round two.
                    Continue(bob);
                }
                using (var ann = new Player(server, data: annData))
                {
                    ann.WaitFor(10, kRow);
                    // ann's saved folder brings her back signed in, and she plays rounds two and
                    // three.
                    Continue(ann);
                    Continue(ann);
                }
                using (var bob = new Player(server, data: bobData))
                {
                    bob.WaitFor(10, kRow);
                    // bob's third round ends the game, and its report offers homeBigButton instead
                    // of the small one.
                    Continue(bob, home: "homeBigButton");
                    Continue(bob, false);
                    // Opening the finished game without playing shows three round rows, no fourth,
                    // and a victory reason with some text.
                    bob.WaitFor(1, "Game/View/ProgressScreen/Progreses2/_round text=\"Round 3\"");
                    Assert.DoesNotContain(bob.Show(), l => l.StartsWith("Game/View/ProgressScreen/Progreses3"));
                    Assert.DoesNotContain("text=\"\"", bob.WaitFor(10, "Game/View/ProgressScreen/VictoryReasone text="));
                }
            }
        }

        [Fact]
        public void RemovedFinishedChallengeStaysGone()
        {
            using (var server = HobServer.Server.Start(0))
            {
                string data;
                using (var ann = new Player(server))
                {
                    data = ann.Data;
                    ann.SignInByEmail("ann@example.com");
                    // ann starts a challenge and leaves it unplayed, so after the restart it is
                    // her turn.
                    ann.StartRandom();
                }
                using (var ann = new Player(server, data: data))
                {
                    ann.WaitFor(10, kRow + "/_yourTurnButtonsBlock/_reject");
                    // Rejecting finishes the challenge, so the row offers removal; after removal
                    // the row is gone from the list.
                    ann.Do("click " + kRow + "/_yourTurnButtonsBlock/_reject");
                    ann.WaitFor(5, kRow + "/_remove");
                    ann.Do("click " + kRow + "/_remove", "wait 2");
                    Assert.DoesNotContain(ann.Show(), l => l.StartsWith(kRow));
                    ann.Do("click " + kMenu + "SettingsButton");
                    ann.WaitFor(5, kSettings + "SignOutButton");
                    // Going to settings and back rebuilds the menu, and the removed row does not
                    // come back.
                    ann.Do("click " + kSettings + "TopBar/_buttonsLeft0", "wait 2");
                    ann.WaitFor(5, kMenu + "ElementsParent");
                    Assert.DoesNotContain(ann.Show(), l => l.StartsWith(kRow));
                }
            }
        }

        [Fact]
        public void ProfileShowsServerStatisticsAndSendsNewName()
        {
            using (var server = HobServer.Server.Start(0))
            {
                using (var anna = new Player(server))
                {
                    anna.SignInWithFacebook();
                    anna.StartRandom();
                    PlayRoundAndGoHome(anna, kCreatorNext);
                    anna.Do("click " + kMenu + "PlayerButtons/ProfileButton");
                    anna.WaitFor(5, "Profile/View/Name/_input");
                    // The name typed in the profile is sent on; a second sign-in from a new data
                    // folder with the same default Facebook user reads it back.
                    anna.Do("type Profile/View/Name/_input Annie", "wait 1");
                }
                using (var again = new Player(server))
                {
                    again.SignInWithFacebook();
                    again.Do("click " + kMenu + "PlayerButtons/ProfileButton");
                    again.WaitFor(5, "Profile/View/Name/_input input=\"Annie\"");
                    // The profile's top bar has only its left button.
                    Assert.Equal(new[] { "Profile/View/TopBar/_buttonsLeft0 button" }, again.Show().Where(l => l.StartsWith("Profile/View/TopBar/_buttons")));
                    Assert.DoesNotContain("60", again.WaitFor(1, "Profile/View/FastestRightResponse text=\"FASTEST RESPONSE: "));
                    // The profile photo has been loaded into a texture.
                    Assert.NotNull(UnityEngine.Object.FindObjectOfType<ProfileSceneView>().ProfilePhoto.Image.texture);
                }
            }
        }

        [Fact]
        public void SettingsKeepSwitchesSendShowNameChangeLanguageAndSignOut()
        {
            using (var server = HobServer.Server.Start(0))
            {
                string annData;
                using (var ann = new Player(server))
                {
                    annData = ann.Data;
                    ann.SignInByEmail("ann@example.com");
                    ann.StartRandom();
                    PlayRoundAndGoHome(ann, kCreatorNext);
                    ann.Do("click " + kMenu + "SettingsButton");
                    ann.WaitFor(5, kSettings + "SignOutButton");
                    // Each of the four switches is clicked once to turn it off; the language
                    // toggle then picks another language before going back.
                    ann.Do("click " + kSettings + "VibrationSlider", "click " + kSettings + "SoundSlider", "click " + kSettings + "MusicSlider", "click " + kSettings + "ShowProfileNameSlider", "wait 2");
                    ann.Do("toggle " + kSettings + "ChangeLanguage/_buttons1/Toggle", "wait 1", "click " + kSettings + "TopBar/_buttonsLeft0");
                    ann.WaitForMainMenu();
                    ann.Do("click " + kMenu + "StartGameButtons/RandomGame/Button");
                    // Starting a random game asks for a game language; the popup title is checked
                    // in the language picked above, with two of its toggles off.
                    ann.WaitFor(5, kMenu + "SelectLanguagePopUp/_titleText text=\"Velg  et  språk\"");
                    Assert.Equal(2, ann.Show().Count(l => l.Contains("/_selectLanguageComponent/_buttons") && l.EndsWith("/Toggle toggle=off")));
                    // The switches are stored in playerprefs.json in the data folder as the string
                    // False.
                    var prefs = File.ReadAllText(Path.Combine(ann.Data, "playerprefs.json"));
                    Assert.Contains("\"VIBRATION\":\"False\"", prefs);
                    Assert.Contains("\"MUSIC\":\"False\"", prefs);
                    Assert.Contains("\"SOUND\":\"False\"", prefs);
                    ann.Do("click " + kMenu + "SettingsButton");
                    ann.WaitFor(5, kSettings + "SignOutButton");
                    ann.Do("click " + kSettings + "SignOutButton");
                    ann.WaitFor(5, PlayerSteps.kEmailButton);
                }
                // After sign-out, a restart on the same folder goes to login instead of the main
                // menu.
                using (var restarted = new Player(server, data: annData))
                {
                    restarted.WaitFor(10, PlayerSteps.kEmailButton);
                }
                using (var bob = new Player(server))
                {
                    bob.SignInByEmail("bob@example.com");
                    bob.StartRandom();
                    // bob is paired with ann's waiting challenge; with her name hidden by the
                    // switch, he sees Opponent instead.
                    bob.WaitFor(5, "Game/View/OpponentName text=\"Opponent\"");
                }
            }
        }

        [Fact]
        public void LeaderboardAndAchievementButtonsShowGooglePlayBoards()
        {
            using (var server = HobServer.Server.Start(0))
            using (var ann = new Player(server))
            {
                ann.SignInByEmail("ann@example.com");
                // Each button's effect is checked only through the log text its call writes to the
                // captured output.
                Assert.Contains("ShowLeaderboardUI", PlayerSteps.Output(() => ann.Do("click " + kMenu + "PlayerButtons/LeaderBoardButton", "wait 0.5")));
                Assert.Contains("ShowAchievementsUI", PlayerSteps.Output(() => ann.Do("click " + kMenu + "PlayerButtons/AchievementButton", "wait 0.5")));
            }
        }

        /// <summary>
        /// Signs in by e-mail and goes from settings to the account password screen; callers run it
        /// on a fresh server.
        /// </summary>
        private static void OpenAccount(Player player)
        {
            player.SignInByEmail("ann@example.com");
            player.Do("click " + kMenu + "SettingsButton");
            player.WaitFor(5, kSettings + "ConfigureAccount/ChangeAccountSettings");
            player.Do("click " + kSettings + "ConfigureAccount/ChangeAccountSettings");
            player.WaitFor(5, kPassword + "_sendPassword");
        }

        [Fact]
        public void AccountSendsMatchingPasswordsAndGoesBack()
        {
            using (var server = HobServer.Server.Start(0))
            using (var ann = new Player(server))
            {
                OpenAccount(ann);
                // Matching new and repeated passwords make the send log Send password, and back
                // returns to settings.
                Assert.Contains("Send password", PlayerSteps.Output(() => ann.Do("type " + kPassword + "_newPassword abc", "type " + kPassword + "_repeatePassword abc", "click " + kPassword + "_sendPassword")));
                ann.Do("click Account/View/TopBar/_buttonsLeft0");
                ann.WaitFor(5, kSettings + "SignOutButton");
            }
        }

        [Fact]
        public void AccountRefusesEmptyOrDifferentPasswords()
        {
            using (var server = HobServer.Server.Start(0))
            using (var ann = new Player(server))
            {
                OpenAccount(ann);
                var send = "click " + kPassword + "_sendPassword";
                // Three sends are made: with both fields empty, with only the new password, and
                // with two different passwords; none of them may log Send password.
                Assert.DoesNotContain("Send password", PlayerSteps.Output(() => ann.Do(send, "type " + kPassword + "_newPassword abc", send,
                    "type " + kPassword + "_repeatePassword abd", send)));
            }
        }

        [Fact]
        public void ListShowsOnlySectionsWithRows()
        {
            using (var server = HobServer.Server.Start(0))
            {
                string data;
                using (var ann = new Player(server))
                {
                    data = ann.Data;
                    ann.SignInByEmail("ann@example.com");
                    ann.Do("wait 1");
                    // A new player's list shows no section heading and no dialog or popup.
                    Assert.Empty(Sections(ann));
                    Assert.DoesNotContain(ann.Show(), l => l.Contains("Dialog") || l.Contains("PopUp"));
                    ann.StartRandom(1);
                }
                using (var ann = new Player(server, data: data))
                {
                    ann.WaitFor(10, kRow + "/_gameLanguage text=\"NOR\"");
                    // After the restart the unplayed challenge sits under YourTurn only, with turn
                    // buttons, NOR as its game language and no timer block line.
                    Assert.Equal(new[] { "YourTurn" }, Sections(ann));
                    ann.WaitFor(1, kRow + "/_yourTurnButtonsBlock");
                    Assert.DoesNotContain(kRow + "/_timerBlock", ann.Show());
                }
            }
        }
    }
}
