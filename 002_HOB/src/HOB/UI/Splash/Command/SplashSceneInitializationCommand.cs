/*
 * Startup step that starts Facebook SDK initialization, then reports success as soon as that call
 * returns.
 */
using HOB.Net;
using SyroLio.Core;
using SyroLio.Net.Facebook;
using UnityEngine;

namespace HOB.UI.Splash.Command
{
    public class SplashSceneInitializationCommand : StateCommand
    {
        public SplashSceneInitializationCommand()
        {
        }

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            
            MonoSingleton<FacebookController>.Instance.InitFacebook();


            FinishCommand(true);
        }

        /// <summary>
        /// Logs the connection and finishes the command as successful.
        /// </summary>
        private void OnConnect(StateCommand obj)
        {
            Debug.Log("conect success");
            FinishCommand(true);
        }

        /// <summary>
        /// Logs the error and finishes the command with false, which marks this startup step as
        /// failed.
        /// </summary>
        private void OnError(StateCommand obj)
        {
            Debug.Log("conect error");
            FinishCommand(false);
        }
    }
}
