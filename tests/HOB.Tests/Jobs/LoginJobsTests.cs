/*
 * Drives sign-in on the client against a server started in each test: the splash screen choosing
 * between login and a saved player, waiting while offline, e-mail sign-up and sign-in, Facebook
 * sign-in, logging out the first host when the same person signs in elsewhere, the push token, and
 * refused passwords or addresses. SignUp creates a person in a player of its own and returns its
 * id, so a later player can be checked to come back as the same person. EnterEmail gets through
 * the first e-mail screen. Checks read screen lines, the shared AppModel.CurrentModelInstance,
 * files in the player's data folder and captured log output.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace HOB.Tests.Jobs
{
    public class LoginJobsTests
    {
        /// <summary>
        /// The error text and its OK button sit in the same error block; kErrorOk is a whole
        /// command ready to pass to Do.
        /// </summary>
        private const string kMessage = "Login/View/AccountComponent/ErrorBlock/_message";
        private const string kErrorOk = "click Login/View/AccountComponent/ErrorBlock/OkeyButton";

        /// <summary>
        /// Returns the Person id read from the shared model right after sign-in, before the player
        /// is disposed; when data is given, that folder keeps the signed-in player for later runs.
        /// </summary>
        private static string SignUp(HobServer.Server server, string email, string data = null)
        {
            using (var player = new Player(server, data))
            {
                player.SignInByEmail(email);
                return AppModel.CurrentModelInstance.Person.Id;
            }
        }

        private static void EnterEmail(Player player, string email)
        {
            // Waiting first makes sure the login buttons are up before the click, type and OK
            // commands run in turn.
            player.WaitFor(10, PlayerSteps.kEmailButton);
            player.Do("click " + PlayerSteps.kEmailButton, "type " + PlayerSteps.kInput + " " + email, "click " + PlayerSteps.kOk);
        }

        [Fact]
        public void SplashShowsLoginForANewPlayer()
        {
            using (var server = HobServer.Server.Start(0))
            {
                using (var player = new Player(server))
                {
                    // A fresh player with no saved model lands on the login buttons.
                    player.WaitFor(6, "Login/View/LoginButtonsComponent/emailButton", "button");
                }
                // A saved model that cannot be read is no saved player.
                var data = Player.NewDataFolder();
                Directory.CreateDirectory(data);
                File.WriteAllText(Path.Combine(data, "model.json"), "{ not json");
                using (var player = new Player(server, data))
                {
                    player.WaitFor(6, "Login/View/LoginButtonsComponent/emailButton", "button");
                }
            }
        }

        [Fact]
        public void SplashLogsInASavedPlayer()
        {
            using (var server = HobServer.Server.Start(0))
            {
                var data = Player.NewDataFolder();
                // The player signed up here is disposed, and its folder is reused below.
                var id = SignUp(server, "sam@example.com", data);
                using (var player = new Player(server, data))
                {
                    // On the same folder the splash goes straight to the main menu as the same
                    // person, with no login step.
                    player.WaitFor(10, "MainMenu/View");
                    Assert.Equal(id, AppModel.CurrentModelInstance.Person.Id);
                }
            }
        }

        [Fact]
        public void SplashWaitsOfflineThenGoesOn()
        {
            using (var server = HobServer.Server.Start(0))
            using (var player = new Player(server, offline: true))
            {
                // offline: true starts the player without internet, so the splash holds on the
                // internet popup and shows no login screen.
                player.Do("wait 6");
                Assert.Contains("InternetCheckController/PopUpInternet", player.Show());
                Assert.DoesNotContain(player.Show(), l => l.StartsWith("Login"));
                // Clearing HOB_OFFLINE brings the connection back; the splash then moves on to
                // login and the popup goes away.
                Environment.SetEnvironmentVariable("HOB_OFFLINE", null);
                player.WaitFor(10, PlayerSteps.kEmailButton);
                Assert.DoesNotContain("InternetCheckController/PopUpInternet", player.Show());
            }
        }

        [Fact]
        public void SignUpByEmailReachesMainMenu()
        {
            using (var server = HobServer.Server.Start(0))
            using (var player = new Player(server))
            {
                player.SignInByEmail("ann@example.com");
                var model = AppModel.CurrentModelInstance;
                Assert.True(model.IsPlayerLoggedIn);
                // The new person and its profile share one id.
                Assert.Equal(model.Person.Id, model.PersonProfile.Id);
            }
        }

        [Fact]
        public void SignInByEmailAsAKnownPerson()
        {
            using (var server = HobServer.Server.Start(0))
            {
                // The person is signed up in another player with its own data, so this sign-in
                // finds the existing account by e-mail and gets back the same id.
                var id = SignUp(server, "kim@example.com");
                using (var player = new Player(server))
                {
                    player.SignInByEmail("kim@example.com");
                    Assert.Equal(id, AppModel.CurrentModelInstance.Person.Id);
                }
            }
        }

        [Fact]
        public void SignInWithFacebookCreatesTheFacebookPerson()
        {
            using (var server = HobServer.Server.Start(0))
            using (var player = new Player(server, facebookUser: "100002"))
            {
                player.SignInWithFacebook();
                var model = AppModel.CurrentModelInstance;
                Assert.True(model.IsFacebookUser);
                Assert.Equal("Ben Carter", model.Person.Name);
                Assert.StartsWith("file://", model.Person.PictureUrl);
                Assert.Equal("100002", model.PersonProfile.Id);
            }
        }

        [Fact]
        public void FacebookSignInRefusedByALostServerLetsThePlayerTryAgain()
        {
            const string kBack = "click Login/View/TopBar/_buttonsLeft0";
            // The server is not in a using block because the test disposes of it midway.
            var server = HobServer.Server.Start(0);
            using (var player = new Player(server))
            {
                // The e-mail check connects; back on the first screen, the server goes away.
                EnterEmail(player, "max@example.com");
                // A new address leads to the repeat-password screen, which shows the server
                // answered; two back clicks return to the first login screen.
                player.WaitFor(10, "RepeatPassword/_title");
                player.Do(kBack, kBack);
                server.Dispose();
                // The Facebook button goes disabled while the sign-in fails against the missing
                // server, then comes back enabled so the player can try again.
                player.WaitFor(5, PlayerSteps.kFacebookButton, "button");
                player.Do("click " + PlayerSteps.kFacebookButton);
                player.WaitFor(5, PlayerSteps.kFacebookButton, "disabled");
                player.WaitEnabled(PlayerSteps.kFacebookButton);
            }
        }

        [Fact]
        public void DoubleLoginLogsOutTheFirstHost()
        {
            using (var server = HobServer.Server.Start(0))
            using (var player = new Player(server))
            {
                player.SignInWithFacebook();
                using (var second = new RemotePlayer(server))
                {
                    // A second host signs in as the same Facebook user, and the first one is then
                    // sent to splash and login with IsPlayerLoggedIn false.
                    second.SignInWithFacebook();
                    player.WaitFor(5, "Splash/View");
                    player.WaitFor(10, PlayerSteps.kEmailButton);
                    Assert.False(AppModel.CurrentModelInstance.IsPlayerLoggedIn);
                }
            }
        }

        [Fact]
        public void PushTokenIsSavedAndSentAtLogin()
        {
            using (var server = HobServer.Server.Start(0))
            using (var player = new Player(server))
            {
                // The token is read inside the captured action, right after sign-in, and then
                // matched in three places: the log line when it arrives, DeviceToken in the
                // player's model.json, and the log line for the login response.
                string token = null;
                var output = PlayerSteps.Output(() =>
                {
                    player.SignInByEmail("tom@example.com");
                    token = AppModel.CurrentModelInstance.DeviceToken;
                });
                Assert.Contains("deviceToken received, token =" + token, output);
                Assert.Contains("\"DeviceToken\":\"" + token + "\"", File.ReadAllText(Path.Combine(player.Data, "model.json")));
                Assert.Contains("LoginResponseMessage device token " + token, output);
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            using (var server = HobServer.Server.Start(0))
            {
                // This address already has an account, so entering it leads to the password screen
                // rather than to sign-up.
                SignUp(server, "lee@example.com");
                using (var player = new Player(server))
                {
                    EnterEmail(player, "lee@example.com");
                    player.WaitFor(10, "EmailPassword/_title text=\"Password\"");
                    player.Do("type " + PlayerSteps.kInput + " wrong", "click " + PlayerSteps.kOk);
                    player.WaitFor(5, kMessage, Language.Get("Incorrect"));
                    // The extra wait gives a wrongly accepted login time to reach the main menu
                    // before the check.
                    player.Do("wait 2");
                    Assert.DoesNotContain(player.Show(), l => l.StartsWith("MainMenu"));
                }
            }
        }

        [Fact]
        public void SignUpRefusesBadEmailAndPasswords()
        {
            using (var server = HobServer.Server.Start(0))
            using (var player = new Player(server))
            {
                EnterEmail(player, "not-an-email");
                // An address not in e-mail form is refused at the first step; OK closes the error
                // so the same input can take a valid address.
                player.WaitFor(5, kMessage, Language.Get("InvalidEmail"));
                player.Do(kErrorOk, "type " + PlayerSteps.kInput + " new@example.com", "click " + PlayerSteps.kOk);
                player.WaitFor(10, "RepeatPassword/_title");
                // Two different passwords give RepeatError.
                player.Do("type " + PlayerSteps.kInput + " one", "type " + PlayerSteps.kRepeat + " two", "click " + PlayerSteps.kOk);
                player.WaitFor(5, kMessage, Language.Get("RepeatError"));
                // Blank passwords in both fields give the same RepeatError, and none of the
                // attempts reaches the main menu.
                player.Do(kErrorOk, "type " + PlayerSteps.kInput + " ", "type " + PlayerSteps.kRepeat + " ", "click " + PlayerSteps.kOk);
                player.WaitFor(5, kMessage, Language.Get("RepeatError"));
                player.Do("wait 2");
                Assert.DoesNotContain(player.Show(), l => l.StartsWith("MainMenu"));
            }
        }
    }
}
