/*
 * Shows the connecting dialog and keeps trying to connect until a try succeeds, then loads the
 * main menu scene.
 */
using System.Collections;
using HOB.Net;
using HOB.UI.MainMenu;
using JetBrains.Annotations;
using SyroLio.Core;
using UnityEngine;

namespace HOB.UI.Login.States
{
    public class ConnectState : LoginState
    {
        [CanBeNull] private Coroutine _waitingRoutine;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            View.ConnectingDialog.SetActive(true);

            MonoSingleton<HobApp>.Instance.Connect()
                .AddResponder(new Responder<StateCommand>(OnConnect, OnError));
        }

        private void OnConnect(StateCommand obj)
        {
            Controller.LoadScene<MainMenuSceneController>();
        }

        private void OnError(StateCommand obj)
        {
            // Stopping any pending retry first keeps at most one retry coroutine running for this
            // state.
            if (_waitingRoutine != null)
            {
                StopCoroutine(_waitingRoutine);
            }

            // Retries after 2 seconds by applying ConnectState again, which runs OnStart again and
            // makes a new Connect call.
            _waitingRoutine = StartCoroutine(OneMoreConnectRoutine(2f));
        }

        private IEnumerator OneMoreConnectRoutine(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            Controller.StateMachine.ApplyState<ConnectState>();
        }

        protected override void OnReleaseResources()
        {
            // The null check lets release finish even when the dialog reference is gone.
            if(View.ConnectingDialog != null)
                View.ConnectingDialog.SetActive(false);
            
            base.OnReleaseResources();
        }
    }
}
