/*
 * Drives whole game sessions through the client screens against a server started anew in each
 * test. It covers scoring on the round report, pairing a second player, rounds taken in turn until
 * the game ends, request timeouts and lost connections. Players act through click, wait and type
 * commands on screen paths, and checks read the lines the screens show, such as a path followed by
 * text="...". Text pulls such a text out of a shown line. Session runs one visit of a player on a
 * data folder, so a later visit on the same folder carries on as that player. Results also come
 * from the shared AppModel.CurrentModelInstance and from captured log output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using HOB.Net;
using HOB.Utills;
using Xunit;

namespace HOB.Tests.Jobs
{
    public class GameJobsTests
    {
        private const string kMenu = "MainMenu/View/";
        /// <summary>
        /// These paths end in a slash so a child name can be appended directly; kRow is the
        /// challenge row in the main menu list.
        /// </summary>
        private const string kRow = kMenu + "ElementsParent/GameChallengeComponent/";
        private const string kView = "Game/View/";
        private const string kScreen = kView + "GameScreenComponent/";
        private const string kReport = kView + "GameReportScreenComponent/";
        private const string kNext = kView + "ProgressScreen/Next";
        private const string kCreatorNext = kView + "ProgressScreenCreator/Next";
        private const string kPopUpClose = kView + "ConnectionErrorPopUp/_closeButton";

        private static string Text(IPlayer player, string path)
        {
            // Waits for a line with a text attribute at the path and returns what stands between
            // text=" and the last quote on it, since (.*) is greedy; a line ending in score
            // text="Score 54" gives Score 54, and a line the regex cannot match gives an empty
            // string.
            return Regex.Match(player.WaitFor(10, path + " text=\""), "text=\"(.*)\"").Groups[1].Value;
        }

        // A session of a player (signed in by e-mail, or the saved one going on from its list row) that ends on a round report.
        private static void Session(HobServer.Server server, string data, string email, Action<Player> play)
        {
            using (var player = new Player(server, data))
            {
                if (email != null)
                {
                    player.SignInByEmail(email);
                    player.StartRandom();
                }
                else
                    player.ClickWhenEnabled(kRow + "_panel");
                // With an e-mail the player signs in and starts a random game; with null, the
                // player saved in the data folder reopens its challenge from the list row.
                player.Do("wait 0.5");
                play(player);
                // Waiting for the small home button makes each session end on a finished round
                // report before the player is disposed by the using block.
                player.WaitEnabled(kReport + "homeSmallButton");
            }
        }


        [Fact]
        public void RandomGameFirstRoundReportsEachAnswer()
        {
            using (var server = HobServer.Server.Start(0))
            using (var ann = new Player(server))
            {
                ann.SignInByEmail("ann@example.com");
                ann.StartRandom();
                // With no other player waiting, the new game is shown against
                // LocalizationUtils.RandomPlayer.
                ann.WaitFor(1, kView + "OpponentName text=\"" + LocalizationUtils.RandomPlayer + "\"");
                // Three right answers; the report below is expected to hold four answer rows, the
                // first three at +10 and the last at +0.
                ann.PlayRound(kCreatorNext, 3);
                ann.WaitEnabled(kReport + "homeSmallButton");
                var shown = ann.Show();
                // i runs from 0 to 3 over the answer rows: i < 3 picks +10, so rows 0, 1 and 2
                // show +10 and row 3 shows +0.
                for (var i = 0; i < 4; i++)
                    Assert.Contains(kReport + "answerElements" + i + "/ScorePoints text=\"+" + (i < 3 ? 10 : 0) + "\"", shown);
                // The time line is the TimeMultiplier label followed by a number; cutting the
                // label off and parsing with the invariant culture reads a dot decimal whatever
                // the machine's locale.
                var multiplier = float.Parse(Text(ann, kReport + "time").Substring(LocalizationUtils.TimeMultiplier.Length), CultureInfo.InvariantCulture);
                Assert.True(multiplier > 1.5f);
                // The score is the three 10-point answers times the multiplier, rounded by
                // Math.Round with ties to even: a multiplier of 1.8 gives 30 * 1.8 = 54, and the
                // text is the Score label followed by 54.
                Assert.Equal(LocalizationUtils.Score + Math.Round(30 * multiplier), Text(ann, kReport + "score"));
                // A new challenge has no opponent answers yet, so the report shows an opponent
                // score of 0 and a disabled replay button.
                Assert.Equal(LocalizationUtils.OpponentScore + "0", Text(ann, kReport + "opponent"));
                Assert.Contains(kReport + "replayButton button (disabled)", shown);
            }
        }

        [Fact]
        public void CreatorScreenHomeGoesToTheMainMenuWithTheNewChallenge()
        {
            using (var server = HobServer.Server.Start(0))
            using (var ann = new Player(server))
            {
                ann.SignInByEmail("ann@example.com");
                ann.StartRandom();
                // Leaving from the creator's progress screen returns to the menu, where the new
                // challenge's row already names the random opponent.
                ann.ClickWhenEnabled(kView + "ProgressScreenCreator/HomeButton");
                ann.WaitFor(10, kRow + "_opponentName text=\"" + LocalizationUtils.RandomPlayer + "\"");
            }
        }

        [Fact]
        public void SecondPlayerIsPairedAndReplayLeadsToTheNextRound()
        {
            using (var server = HobServer.Server.Start(0))
            {
                string annScore;
                using (var ann = new Player(server))
                {
                    ann.SignInByEmail("ann@example.com");
                    ann.StartRandom();
                    ann.PlayRound(kCreatorNext, 4);
                    ann.WaitEnabled(kReport + "homeSmallButton");
                    // The score is kept without its Score label so that bob's progress screen can
                    // be matched against the bare number.
                    annScore = Text(ann, kReport + "score").Substring(LocalizationUtils.Score.Length);
                }
                using (var bob = new Player(server))
                {
                    bob.SignInByEmail("bob@example.com");
                    // bob's random game is paired with ann's open challenge, so her name and
                    // round-one score show instead of the random opponent.
                    bob.StartRandom();
                    bob.WaitFor(1, kView + "OpponentName text=\"ann\"");
                    bob.WaitFor(5, kView + "ProgressScreen/Progreses0/_opponentScore text=\"" + annScore + "\"");
                    // PlayRound returns a value for the round just played; it is kept to compare
                    // with the next round.
                    var first = bob.PlayRound(kNext, 1);
                    bob.ClickWhenEnabled(kReport + "replayButton");
                    // After replay, the second progress row marks the player's score cell with the
                    // upper-cased YourTurn text, so the next round is bob's.
                    bob.WaitFor(5, kView + "ProgressScreen/Progreses1/_playerScore text=\"" + Language.Get("YourTurn").ToUpper());
                    // The false leaves the second round unfinished, as in the tests that press
                    // stopButton afterwards; its value must differ from round one's.
                    Assert.NotEqual(first, bob.PlayRound(kNext, 0, false));
                }
            }
        }

        [Fact]
        public void LastRoundOfBothEndsTheGame()
        {
            using (var server = HobServer.Server.Start(0))
            {
                // Separate data folders keep each player's saved sign-in, so a Session with a null
                // e-mail can reopen ann's challenge.
                string ann = Player.NewDataFolder(), bob = Player.NewDataFolder();
                // The turns go ann round 1, bob rounds 1 and 2, ann rounds 2 and 3, then bob's
                // last round below; replay takes a player straight into its next round.
                Session(server, ann, "ann@example.com", p => p.PlayRound(kCreatorNext, 4));
                Session(server, bob, "bob@example.com", p =>
                {
                    p.PlayRound(kNext, 1);
                    p.ClickWhenEnabled(kReport + "replayButton");
                    p.PlayRound(kNext, 1);
                });
                Session(server, ann, null, p =>
                {
                    p.PlayRound(kNext, 4);
                    p.ClickWhenEnabled(kReport + "replayButton");
                    p.PlayRound(kNext, 4);
                });
                using (var player = new Player(server, bob))
                {
                    // Resetting achievements first lets this game's achievement progress show up
                    // in the captured output.
                    Achivements.Reset();
                    // PlayerSteps.Output collects the log text written while the action runs, so
                    // the reports can be checked afterwards.
                    var output = PlayerSteps.Output(() =>
                    {
                        player.ClickWhenEnabled(kRow + "_panel");
                        // Zero right answers after ann's two four-answer rounds make bob lose, and
                        // the final report carries the big home button.
                        player.PlayRound(kNext, 0);
                        player.WaitEnabled(kReport + "homeBigButton");
                    });
                    var profile = AppModel.CurrentModelInstance.PersonProfile;
                    // This is bob's first completed game, and his high score equals the total
                    // shown on the report.
                    Assert.Equal(1, profile.GamesPlayed);
                    Assert.Equal(LocalizationUtils.YouLoose, Text(player, kReport + "time"));
                    Assert.Equal(LocalizationUtils.Score + profile.HightScore, Text(player, kReport + "score"));
                    // The opponent total is parsed after its label and must be above bob's,
                    // matching the YouLoose text.
                    Assert.True(int.Parse(Text(player, kReport + "opponent").Substring(LocalizationUtils.OpponentScore.Length)) > profile.HightScore);
                    Assert.Contains("ReportScore " + Leaderboards.HighestScore + " = " + profile.HightScore, output);
                    Assert.Contains("ReportProgress YOUR_ACHIEVEMENT_ID_NICESTART", output);
                    // Going home from the final report logs an advertisement, and the finished row
                    // then offers removal.
                    Assert.Contains("Advertisement.Show", PlayerSteps.Output(() => player.Do("click " + kReport + "homeBigButton", "wait 1")));
                    player.WaitFor(5, kRow + "_remove");
                }
            }
        }

        [Fact]
        public void LostServerInARoundShowsTheConnectionErrorAfterTheRequestTimesOut()
        {
            using (var server = HobServer.Server.Start(0))
            using (var ann = new Player(server))
            {
                ann.SignInByEmail("ann@example.com");
                ann.StartRandom();
                // The round is played but left open, so the stop press after the server is gone
                // sends answers that get no reply.
                ann.PlayRound(kCreatorNext, 4, false);
                server.Dispose();
                // After 14 the popup must still be missing, and it must then show within two more,
                // so the error appears once the request times out rather than at the disconnect.
                ann.Do("click " + kScreen + "stopButton", "wait 14");
                Assert.DoesNotContain(kPopUpClose + " button", ann.Show());
                ann.WaitFor(2, kPopUpClose);
                // The failed challenge is recorded on the model, and closing the popup goes back
                // to the splash screen.
                Assert.NotNull(AppModel.CurrentModelInstance.LastErrorChallenge);
                ann.Do("click " + kPopUpClose);
                ann.WaitFor(5, "Splash/View");
            }
        }

        [Fact]
        public void ConnectionLostDuringTheRoundLeavesItWithoutThePopUp()
        {
            using (var server = HobServer.Server.Start(0))
            using (var ann = new Player(server))
            {
                ann.SignInByEmail("ann@example.com");
                ann.StartRandom();
                ann.PlayRound(kCreatorNext, 0, false);
                // A zero disconnect timeout lets the peer notice the lost server at once, while
                // the round is still open and no answers have been sent.
                HobApp.Instance.Peer.DisconnectTimeout = 0;
                server.Dispose();
                ann.WaitFor(5, "Splash/View");
                // Leaving this way records no failed challenge, so no error popup is due.
                Assert.Null(AppModel.CurrentModelInstance.LastErrorChallenge);
            }
        }

        [Fact]
        public void OpponentLeavingEndsTheRoundAndTheServerRefusesItsAnswers()
        {
            using (var server = HobServer.Server.Start(0))
            {
                // ann only creates a challenge and leaves, so bob's random game is paired with it.
                using (var ann = new Player(server))
                {
                    ann.SignInByEmail("ann@example.com");
                    ann.StartRandom();
                }
                using (var bob = new Player(server))
                {
                    bob.SignInByEmail("bob@example.com");
                    bob.StartRandom();
                    // With a null next no progress screen is passed, since bob is already on the
                    // game; four right answers are entered and the round is left open.
                    bob.PlayRound(null, 4, false);
                    // ann comes back on a separate host and rejects the challenge from her turn
                    // buttons while bob is still in his round.
                    using (var ann = new RemotePlayer(server))
                    {
                        ann.SignInByEmail("ann@example.com");
                        ann.WaitFor(10, kRow + "_yourTurnButtonsBlock/_reject");
                        ann.Do("click " + kRow + "_yourTurnButtonsBlock/_reject", "wait 1");
                    }
                    // The rejection ends bob's round as a win; the long wait covers the list
                    // moving the game into Finished.
                    bob.WaitEnabled(kReport + "homeBigButton");
                    Assert.Equal("You won!", Text(bob, kReport + "time"));
                    bob.WaitFor(70, kMenu + "Finished");
                    // The answers bob still had open are refused without recording a failed
                    // challenge.
                    Assert.Null(AppModel.CurrentModelInstance.LastErrorChallenge);
                }
            }
        }

        [Fact]
        public void TimerRunningOutSendsTheAnswers()
        {
            using (var server = HobServer.Server.Start(0))
            using (var ann = new Player(server))
            {
                ann.SignInByEmail("ann@example.com");
                ann.StartRandom();
                // Two right answers are entered and the round is left running.
                ann.PlayRound(kCreatorNext, 2, false);
                ann.Do("wait 55");
                // At 55 the stop button still shows, so the timer has not yet run out; the report
                // must then appear within 10 more without a stop press.
                Assert.Contains(kScreen + "stopButton button", ann.Show());
                // Answer rows count from 0: rows 0 and 1 hold the two right answers at +10, and
                // row 2, the first unanswered, shows +0.
                ann.WaitFor(10, kReport + "answerElements1/ScorePoints text=\"+10\"");
                ann.WaitFor(1, kReport + "answerElements2/ScorePoints text=\"+0\"");
            }
        }
    }
}
