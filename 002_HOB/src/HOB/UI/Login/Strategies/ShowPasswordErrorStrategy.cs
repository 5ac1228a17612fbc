/*
 * Hides both account inputs and shows the error block with a fixed message; the error block's OK
 * button, hooked in LoginState, hides it again.
 */
using HOB.Net;
using HOB.UI.Login.Strategies.Interfaces;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

namespace HOB.UI.Login.Strategies
{
    public class ShowPasswordErrorStrategy : ILoginStrategyInterface
    {
        public ShowPasswordErrorStrategy()
        {
        }

        public void SetUp(LoginSceneView View)
        {
            View.AccountComponent.RepeatPassword.gameObject.SetActive(false);
            View.AccountComponent.EmailPassword.gameObject.SetActive(false);
            View.AccountComponent.ErrorBlock.ShowMessage("password is incorrect");
        }
    }
}
