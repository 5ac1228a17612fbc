/*
 * Runs a social-network command only after the SDK is started, a player is logged in and the
 * required read or publish permissions are held. OnStart takes the typed parameter from the first
 * argument. TryToExecuteCommand then starts the SDK and retries if needed, fails at once when
 * nobody is logged in, and otherwise requests any missing permissions through a login. OnLoggedIn
 * turns that login into either ExecuteCommand or a failure. Subclasses implement ExecuteCommand,
 * set CommandResult and call FinishCommand themselves.
 */
using Facebook.Unity;
using SyroLio.Core;

namespace SyroLio.Net.Facebook.Commands
{
	public abstract class FacebookCommand<TInput, TResult> : StateCommand
	{
		public TResult CommandResult 
		{ 
			get; 
			protected set; 
		}

		protected TInput CommandParams
		{
			get; 
			private set; 
		}

		/// <summary>
		/// The parameterless constructor leaves both permission arrays null and the read flag
		/// false.
		/// </summary>
		protected FacebookCommand() {}
		
		protected FacebookCommand(params ReadPermissions[] readPermissions) 
		{
			this._requiredReadPermissions = readPermissions != null ? readPermissions : new ReadPermissions[0];
			this._isReadPermissionCommand = true;
		}

		protected FacebookCommand(params PublishPermissions[] publishPermissions)
		{
			this._requiredPublishPermissions = publishPermissions != null ? publishPermissions : new PublishPermissions[0];
			this._isReadPermissionCommand = false;
		}

		protected override void OnStart (object[] args)
		{
			base.OnStart (args);
			
			// The first argument must be a TInput, or this cast throws an InvalidCastException.
			CommandParams = (TInput)args[0];
			
			TryToExecuteCommand();
		}

		protected abstract void ExecuteCommand();

		private void TryToExecuteCommand()
		{
			if (!FB.IsInitialized)
			{
				MonoSingleton<FacebookController>.Instance.InitFacebook().AddResponder(new Responder<FacebookInitCommand>(
					(FacebookInitCommand c) => {
						TryToExecuteCommand();
					}));
			}
			else
			if (!FB.IsLoggedIn)
			{
				// A player who is not logged in fails immediately; only an existing session is
				// asked for more permissions.
				FinishCommand(false);
			}
			else
			if (!FacebookController.HasPermissions(this._requiredReadPermissions) && _isReadPermissionCommand)
			{
				MonoSingleton<FacebookController>.Instance
					.Login(new LoginParams(this._requiredReadPermissions))
					.AddResponder(new Responder<FacebookLoginCommand>(OnLoggedIn));
			}
			else
			if (!FacebookController.HasPermissions(this._requiredPublishPermissions) && !_isReadPermissionCommand)
			{
				MonoSingleton<FacebookController>.Instance
					.Login(new LoginParams(this._requiredPublishPermissions))
					.AddResponder(new Responder<FacebookLoginCommand>(OnLoggedIn));
			}
			else
			{
				ExecuteCommand();
			}
		}

		private void OnLoggedIn(FacebookLoginCommand command)
		{
			if (command.FinishedWithSuccess)
			{
				ExecuteCommand();
			}
			else
			{
				FinishCommand(false);
			}
		}

		private readonly ReadPermissions[] _requiredReadPermissions;
		private readonly PublishPermissions[] _requiredPublishPermissions;
		private readonly bool _isReadPermissionCommand;
	}
}
