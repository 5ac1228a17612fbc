using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using HOB.Net;
using HOB.UI.MainMenu;
using HOB.UI.MainMenu.States;
using UnityEngine;
using Xunit;

namespace HOB.Tests.Jobs
{
    public interface IPlayer
    {
        List<string> Do(params string[] commands);
    }

    public static class PlayerSteps
    {
        private const double kRealSeconds = 15;

        // The server stand-in's word lists, by category and letter.
        public static readonly Dictionary<string, Dictionary<string, List<string>>> Words =
            JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, List<string>>>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "words.json")));

        // What the game and the in-process server print to the console while the action runs.
        public static string Output(Action action)
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        public const string kEmailButton = "Login/View/LoginButtonsComponent/emailButton";
        public const string kFacebookButton = "Login/View/LoginButtonsComponent/facebookButton";
        public const string kInput = "Login/View/AccountComponent/EmailPassword/_input";
        public const string kRepeat = "Login/View/AccountComponent/RepeatPassword/_input";
        public const string kOk = "Login/View/TopBar/_buttonsRight0";

        // From the Login screen: the e-mail, then the password (twice for a new account), then the main menu.
        public static void SignInByEmail(this IPlayer player, string email, string password = "secret")
        {
            player.WaitFor(10, kEmailButton);
            player.Do("click " + kEmailButton, "type " + kInput + " " + email, "click " + kOk);
            player.WaitFor(10, "EmailPassword/_title text=\"Password\"");
            player.Do("type " + kInput + " " + password, "type " + kRepeat + " " + password, "click " + kOk);
            player.WaitForMainMenu();
        }

        // Runs half a second of frames at a time until the condition holds; fails once maxSeconds of game
        // time and kRealSeconds of real time have passed, so that a slow machine's threads get their time.
        public static void Until(this IPlayer player, Func<bool> condition, float maxSeconds, Func<string> failure = null)
        {
            var watch = Stopwatch.StartNew();
            for (float waited = 0; !condition(); waited += 0.5f)
            {
                Assert.True(waited < maxSeconds || watch.Elapsed.TotalSeconds < kRealSeconds, failure?.Invoke() ?? "condition not met");
                player.Do("wait 0.5");
            }
        }

        // Waits until a shown line contains every given part, and gives that line.
        public static string WaitFor(this IPlayer player, float maxSeconds, params string[] parts)
        {
            string line = null;
            List<string> shown = null;
            player.Until(() => (line = (shown = player.Do("show")).FirstOrDefault(l => parts.All(l.Contains))) != null, maxSeconds,
                () => "not shown: " + string.Join(" ", parts) + "\n" + string.Join("\n", shown));
            return line;
        }

        public static void WaitEnabled(this IPlayer player, string path)
        {
            player.Until(() => player.Do("show").Contains(path + " button"), 20, () => "not enabled: " + path);
        }

        public static void ClickWhenEnabled(this IPlayer player, string path)
        {
            player.WaitEnabled(path);
            player.Do("click " + path);
        }

        // The main menu's buttons listen once the challenge list has come and MainMenuStartState runs.
        public static void WaitForMainMenu(this IPlayer player)
        {
            player.WaitFor(10, "MainMenu");
            if (player is Player)
                player.Until(() => UnityEngine.Object.FindObjectOfType<MainMenuSceneController>()?.StateMachine.State is MainMenuStartState, 10);
            else
                player.Do("wait 1");
        }

        // Main menu: Random, the language (toggle 0 English, 1 Norwegian), Start; then the game screen.
        public static void StartRandom(this IPlayer player, int language = 0)
        {
            player.Do("click MainMenu/View/StartGameButtons/RandomGame/Button",
                "toggle MainMenu/View/SelectLanguagePopUp/_selectLanguageComponent/_buttons" + language + "/Toggle",
                "click MainMenu/View/SelectLanguagePopUp/_startButton");
            player.WaitFor(10, "Game/View/PlayerName");
        }

        // Next (when given), then the round: the first `right` answers right for its letter, the others wrong; Stop unless told not to.
        public static string PlayRound(this IPlayer player, string next, int right, bool stop = true)
        {
            const string kScreen = "Game/View/GameScreenComponent/";
            player.Do("wait 0.5");
            if (next != null)
                player.ClickWhenEnabled(next);
            player.WaitEnabled(kScreen + "stopButton");
            var letter = Regex.Match(player.WaitFor(1, "Game/View/LetterGame/_text text=\""), "text=\"(.)\"").Groups[1].Value;
            var categories = new[] { "countries", "cities", "fruits", "animals" };
            player.Do(Enumerable.Range(0, 4).Select(i => "type " + kScreen + "categories" + i + "/Input " + (i < right ? Words[categories[i]][letter][0] : "xyz")).ToArray());
            if (stop)
                player.Do("click " + kScreen + "stopButton");
            return letter;
        }

        public static void SignInWithFacebook(this IPlayer player)
        {
            player.WaitFor(10, kFacebookButton);
            player.Do("click " + kFacebookButton);
            player.WaitForMainMenu();
        }
    }

    // A player run in-process through the host's command handling, with its own data folder, against
    // a server stand-in started on a free loopback port. Game time steps 0.1 s a frame.
    public sealed class Player : IDisposable, IPlayer
    {
        private readonly HobHost.Host _host;

        public Player(HobServer.Server server, string data = null, string facebookUser = null, bool offline = false)
        {
            Data = data ?? NewDataFolder();
            Environment.SetEnvironmentVariable("HOB_SERVER", "127.0.0.1:" + server.Port);
            Environment.SetEnvironmentVariable("HOB_DATA", Data);
            Environment.SetEnvironmentVariable("HOB_FB_USER", facebookUser);
            Environment.SetEnvironmentVariable("HOB_OFFLINE", offline ? "1" : null);
            PlayerLoop.Reset();
            PlayerLoop.FixedStep = 0.1f;
            _host = new HobHost.Host();
            _host.Start();
        }

        public string Data { get; }

        public static string NewDataFolder()
        {
            return Path.Combine(Path.GetTempPath(), "hob-tests", Guid.NewGuid().ToString("N"));
        }

        public List<string> Do(params string[] commands)
        {
            return commands.SelectMany(_host.Execute).ToList();
        }

        public List<string> Show()
        {
            return Do("show");
        }

        public void Dispose()
        {
            if (HobApp.Instance != null)
                HobApp.Instance.Peer.Disconnect();
            PlayerLoop.Reset();
        }
    }

    // A second player: the host program in its own process, as a player starts it.
    public sealed class RemotePlayer : IDisposable, IPlayer
    {
        private readonly Process _process;

        public RemotePlayer(HobServer.Server server, string facebookUser = null)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "HobHost.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            start.Environment["HOB_SERVER"] = "127.0.0.1:" + server.Port;
            start.Environment["HOB_DATA"] = Player.NewDataFolder();
            start.Environment["HOB_FB_USER"] = facebookUser;
            _process = Process.Start(start);
        }

        // Sends the commands, then reads lines until the last one has answered.
        public List<string> Do(params string[] commands)
        {
            foreach (var command in commands.Append("end"))
                _process.StandardInput.WriteLine(command);
            var lines = new List<string>();
            for (var line = _process.StandardOutput.ReadLine(); line != null && line != "unknown command: end"; line = _process.StandardOutput.ReadLine())
                lines.Add(line);
            return lines;
        }


        public void Dispose()
        {
            _process.StandardInput.WriteLine("quit");
            if (!_process.WaitForExit(5000))
                _process.Kill();
        }
    }
}
