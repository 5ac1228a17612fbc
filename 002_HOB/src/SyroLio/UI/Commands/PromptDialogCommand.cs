/*
 * Shows a message in a native alert through EtceteraProxyPlugin and finishes.
 */
using SyroLio.Core;
using SyroLio.Etcetera;

namespace SyroLio.UI.Commands
{
    public sealed class PromptDialogCommand : MonoCommand<PromptDialogCommand>
    {
        /// <summary>
        /// Label of the alert's only button.
        /// </summary>
        private const string kOkButton = "OK";

        public sealed class Parameters
        {
            public readonly string Message;

            public Parameters(string message)
            {
                Message = message;
            }
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // args[0] must be a Parameters: an empty args throws IndexOutOfRangeException and
            // another type throws InvalidCastException; the title comes from UIManager.TitleText.
            EtceteraProxyPlugin.showAlert(UIManager.TitleText, ((Parameters)args[0]).Message, kOkButton);
            // The command finishes with true as soon as showAlert returns.
            FinishCommand(true);
        }
    }
}
