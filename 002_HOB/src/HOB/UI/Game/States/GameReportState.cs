/*
 * Shows the end-of-game report: it hides the game screen, fills one answer element per answer
 * passed in, and runs an animation command on the report. Both buttons stay inactive until that
 * command's responder fires. After that, home is enabled, and replay is enabled only if allowed.
 * Home may play an ad before returning. Replay reloads the game scene with the same challenge and
 * opponent, connecting first if needed and going home if connecting fails.
 */
namespace HOB.UI.Game.States
{
	using System.Collections.Generic;
	using Commands;
	using SyroLio.Core;
	using Net;
	using UnityEngine.Advertisements;

	public class GameReportState : GameState
	{
		private bool _canReplay;
		private bool _showAd;

		public GameReportState() { }

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);

			View.GameReportScreenComponent.gameObject.SetActive(true);
			View.GameScreenComponent.gameObject.SetActive(false);

			// Start arguments are read by position (0 answers, 2 multiplier, 3 replay flag, 4 ad
			// flag), so a wrong type at any of these indexes throws on the cast.
			var answers = (List<Components.Answer>) args[0];
			Model.Multiplier = (float) args[2];
			_canReplay = (bool) args[3];
			_showAd = (bool) args[4];

			// Every element is hidden first so that elements left over from a longer earlier list
			// do not stay visible.
			for (var i = 0;
				i < View.GameReportScreenComponent.answerElements.Length;
				i++)
			{
				View.GameReportScreenComponent.answerElements[i]
					.gameObject.SetActive(false);
			}

			// The answers must not outnumber answerElements, because each answer is written to the
			// element with the same index.
			for (var i = 0; i < answers.Count; i++)
			{
				View.GameReportScreenComponent.answerElements[i]
					.gameObject.SetActive(true);
				View.GameReportScreenComponent.answerElements[i]
					.Model = answers[i];
			}

			ShowView();

			Controller.StateMachine
				.Execute<AnimateReportScreenCommand>(
					View.GameReportScreenComponent, Model, false)
				.AsyncToken.AddResponder(new Responder<StateCommand>(OnAnimate));
		}

		private void ShowView()
		{
			View.GameReportScreenComponent.DownPanel.SetActive(false);

			View.GameReportScreenComponent.time.gameObject.SetActive(false);
			View.GameReportScreenComponent.opponent.gameObject.SetActive(false);
			View.GameReportScreenComponent.score.gameObject.SetActive(false);

			View.GameReportScreenComponent.homeSmallButton.gameObject
				.SetActive(true);
			View.GameReportScreenComponent.replayButton.gameObject.SetActive(true);
			View.GameReportScreenComponent.homeBigButton.gameObject
				.SetActive(false);

			View.GameReportScreenComponent.homeSmallButton.onClick
				.AddListener(OnHome);

			// Both buttons stay inactive while the report animates and are enabled in OnAnimate.
			View.GameReportScreenComponent.homeSmallButton.interactable = false;
			View.GameReportScreenComponent.replayButton.interactable = false;

			View.GameReportScreenComponent.replayButton.onClick.AddListener(OnReplay);

			View.GameReportScreenComponent.gameObject.SetActive(true);

			View.LetterReport.Scale();
		}

		private void OnAnimate(StateCommand obj)
		{
			Model.SetChangedAndCommit();

			View.GameReportScreenComponent.homeSmallButton.interactable = true;
			// Home is always enabled here, while replay follows the flag from start argument 3.
			View.GameReportScreenComponent.replayButton.interactable = _canReplay;
		}

		private void OnAdsShow(ShowResult result)
		{
			Controller.OnHome();
		}

		private void OnHome()
		{
			if (_showAd)
			{
				// The promotion flag is cleared only when an ad is actually shown; OnAdsShow then
				// goes home whatever the ad result.
				if (MonoSingleton<AdsManager>.Instance.isReady)
				{
					AppModel.CurrentModelInstance.NeedShowPromotion = false;
					MonoSingleton<AdsManager>.Instance.ShowAds(OnAdsShow);
				}
				else
				{
					Controller.OnHome();
				}
			}
			else
			{
				Controller.OnHome();
			}
		}

		private void OnReplay()
		{
			if (MonoSingleton<HobApp>.Instance.IsConnected)
			{
				Controller.LoadScene<GameSceneController>(Controller.Challenge,
					Model.Opponent);
			}
			else
			{
				// On a successful connect the scene reloads as above; on error the player is sent
				// home instead.
				MonoSingleton<HobApp>.Instance.Connect().AddResponder(new Responder<StateCommand>(OnConnect, OnError));
			}
		}

		private void OnConnect(StateCommand obj)
		{
			Controller.LoadScene<GameSceneController>(Controller.Challenge,
				Model.Opponent);
		}

		private void OnError(StateCommand obj)
		{
			Controller.OnHome();
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();

			View.GameReportScreenComponent.replayButton.onClick
				.RemoveListener(OnReplay);
		}
	}
}
