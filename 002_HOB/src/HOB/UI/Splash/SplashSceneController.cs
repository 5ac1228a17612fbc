/*
 * Runs the startup sequence behind the splash screen while a progress bar fills over a fixed time.
 * Registering for push notifications comes first, then loading the saved model from documents
 * storage, copying the player fields into the current model, and trying to reach the server. A
 * logged-in player with internet connects if needed, logs in and opens the main menu. A player who
 * is online but not logged in sees the login screen after the splash delay. Offline, the
 * controller waits for the internet-available event and retries, and connect or login failures
 * reload this splash scene after the delay.
 */
using System;
using System.Collections;
using ExitGames.Client.Photon;
using HOB.Configs;
using HOB.Net;
using HOB.UI.Internet;
using HOB.UI.Login;
using HOB.UI.MainMenu;
using SyroLio.Core;
using SyroLio.Data;
using SyroLio.Data.Serialization;
using SyroLio.Net.Facebook;
using SyroLio.UI;
using PokerKO.Net.RemotePushNotifications.Commands;
using UnityEngine;

namespace HOB.UI.Splash
{
    [UISceneName("Splash")]
    public class SplashSceneController : UISceneController, IStateMachineContainer
    {
		/// <summary>
		/// Seconds used both as the progress bar's maximum and as the wait before each delayed
		/// scene change.
		/// </summary>
		private const float kShowingSplashTime = 3f;

        public StateMachine StateMachine;
        public SplashSceneView View;

        public SplashSceneController()
        {
            // The state machine gets this controller as its container.
            StateMachine = new StateMachine(this);
        }

        public void Next(StateCommand previousState)
        {
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            MonoSingleton<SoundManager>.Instance.PlayMusic(MusicTheme.MenuSound);

			MonoSingleton<FacebookController>.Instance.InitFacebook();

            // With the bar at 0 to 3, Update adds each frame's time, so at 60 fps it gains about
            // 0.017 per frame and reaches the end after about 3 seconds.
            View.ProgressBar.maxValue = kShowingSplashTime;

			// The rest of the chain starts only when this command answers, and OnGetToken ignores
			// the answer itself.
			MonoCommand.Execute<RegisterForPushNotificationsCommand>().AsyncToken.AddResponder(new Responder<StateCommand>(OnGetToken));
        }

		private void OnGetToken(StateCommand obj)
		{
			LoadConfigsFromFile();
		}

		private void LoadConfigsFromFile()
		{
			// Saving the in-memory model first when no "model" file exists means the load below
			// always has a file to read.
			if (!AppModel.IsExists(StorageType.Documents, "model"))
			{
				AppModel.CurrentModelInstance.Save();
			}

			StartCoroutine(StreamingConfig<AppModel, JSonSerializationPolicy>.LoadStreamedConfig(StorageType.Documents, "model", OnLoad, OnErrorLoad));
        }

		private void OnErrorLoad(string obj)
        {
            UnityEngine.Debug.Log(obj);
            // An unreadable file gives no saved player, so the start goes on as for a new one.
            TryingToConnect();
        }

        private void OnLoad(AppModel model)
        {
			// Only the player, profile and Facebook flag come from the file, so anything else
			// keeps its current in-memory value.
			AppModel.CurrentModelInstance.Person = model.Person;
			AppModel.CurrentModelInstance.PersonProfile = model.PersonProfile;
			AppModel.CurrentModelInstance.IsFacebookUser = model.IsFacebookUser;

            // A device token already in memory, such as one set during push registration, wins
            // over the stored one, which fills it only when it is empty.
            if (string.IsNullOrEmpty(AppModel.CurrentModelInstance.DeviceToken))
            {
                AppModel.CurrentModelInstance.DeviceToken = model.DeviceToken;
            }

			TryingToConnect(); 
        }

        private void TryingToConnect()
        {
            // When offline, this only subscribes and neither branch below runs, so nothing happens
            // until the internet event fires.
            if (!InternetCheckController.Instance.IsInternetReachable)
            {
                InternetCheckController.Instance.HaveInternetConnection += OnInternet;
            }
            if (MonoSingleton<AppController>.Instance.Model.IsPlayerLoggedIn  && InternetCheckController.Instance.IsInternetReachable)
            {
                if (MonoSingleton<HobApp>.Instance.Peer.PeerState != PeerStateValue.Connected)
                {
                    MonoSingleton<HobApp>.Instance.Connect().AddResponder(
                        new Responder<StateCommand>(OnConnect, OnError));
                }
                else
                {
                    // An already connected peer goes straight to login, and null is passed because
                    // OnConnect ignores its argument.
                    OnConnect(null);
                }
			}
			else if (InternetCheckController.Instance.IsInternetReachable)
			{
				// Online but not logged in: wait the splash time, then open the login screen.
				StartCoroutine(Connect(kShowingSplashTime));
			}
        }

        private void OnInternet()
        {
            // Unsubscribing first keeps each subscription to one call, because TryingToConnect
            // subscribes again if the internet is still unreachable.
            InternetCheckController.Instance.HaveInternetConnection -= OnInternet;
            TryingToConnect();
        }

        private void OnConnect(StateCommand obj)
        {
            // Connect failures and login failures both end in OnError.
            MonoSingleton<HobApp>.Instance.Login().AddResponder(
                new Responder<StateCommand>(OnLogin, OnError));
        }

        private void OnLogin(StateCommand obj)
        {
            View.ProgressBar.value = View.ProgressBar.maxValue;
            LoadScene<MainMenuSceneController>();
        }

        private void OnError(StateCommand obj)
        {
            try
            {
                // Reloading the splash scene after the delay restarts the whole chain, from push
                // registration onward; the login screen is used only if starting that wait throws.
                StartCoroutine(Reenter(kShowingSplashTime));
            }
            catch (Exception)
            {
                LoadScene<LoginSceneController>();
            }
        }

        private IEnumerator Reenter(float time)
        {
            yield return new WaitForSeconds(time);
            LoadScene<SplashSceneController>();
        }

        private IEnumerator Connect(float time)
        {
            yield return new WaitForSeconds(time);
            LoadScene<LoginSceneController>();
        }

        protected override void Update()
        {
            base.Update();
            View.ProgressBar.value += Time.deltaTime;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // Checking the instance first avoids touching a controller that is already gone during
            // teardown, and removing the handler stops it from calling back into this released
            // scene.
            if (InternetCheckController.Instance)
            {
                InternetCheckController.Instance.HaveInternetConnection -= OnInternet;
            }
        }
    }
}
