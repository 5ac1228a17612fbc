/*
 * Unity singleton that owns a UDP Photon peer, pumps it once per frame and turns the peer's
 * callbacks into C# events. Connection, login and server operations run as commands on a state
 * machine, and each caller gets back an async token. Init creates the peer, and Update calls
 * Service on it, which is what delivers the status, response and event callbacks below. Incoming
 * events are raised raw first, then deserialized into typed messages by event code. Most requests
 * go through Execute, which runs a HobRemoteCommand with an operation code and message and adapts
 * its token to the command type.
 */
using System;
using ExitGames.Client.Photon;
using HOB.Domain;
using HOB.Net.Commands;
using HOB.Net.Messages;
using HOB.Net.Messages.Login;
using HOB.Net.Messages.NextRound;
using HOB.Net.Messages.Person;
using HOB.Net.Messages.Turn;
using SyroLio.Core;
using Sources.HOB.Net.Commands;
using Sources.HOB.Net.States;
using UnityEngine;

namespace HOB.Net
{
	public class HobApp : MonoSingleton<HobApp>, IStateMachineContainer, IPhotonPeerListener
	{
		public const string TestServer = "203.0.113.10:5055";
		public const string TestServerHostName = "game-server.example:5055";
		public const string PHOTON_GAME_NAME = "HOB";

		public event Action<OperationResponse> ResponseReceived;
		public event Action<EventData> EventReceived;
		public event Action<StatusCode> StatusReceived;

		public event Action Disconnected;
		public event Action DoubleLogin;

		/// <summary>
		/// Last status passed to OnStatusChanged; IsConnected is true only while it equals
		/// StatusCode.Connect.
		/// </summary>
		public StatusCode Status { get; private set; }

		public event Action<GameStartMessage> Started;
		public event Action<NextRoundMessage> NextRound;
		public event Action<GameOverMessage> GameOver;
		public event Action UpdateView;
		public event Action Terminated;
		public event Action<TurnWaitMessage> TurnWait;
		public event Action<TurnResponseMessage> TurnResponse; 

		public bool IsConnected
		{
			get {
				return Status == StatusCode.Connect;
			}
		}

		/// <summary>
		/// The state machine exists from construction, but Peer is created later in Init, so
		/// anything touching Peer depends on Init having run.
		/// </summary>
		public HobApp()
		{
			StateMachine = new StateMachine(this);
		}

		public void Next(StateCommand previousState)
		{
			
		}

		public GameObject GameObject
		{
			get {
				return gameObject;
			}
		}

		public void DebugReturn(DebugLevel level, string message)
		{
			Debug.Log(message);
		}

		public void OnOperationResponse(OperationResponse operationResponse)
		{
			Debug.Log("Response received");
			if (ResponseReceived != null)
			{
				ResponseReceived(operationResponse);
			}
		}

		/// <summary>
		/// Status is stored before any handler runs, so subscribers reading Status or IsConnected
		/// see the new value. DisconnectByServerLogic raises DoubleLogin, then StatusReceived, then
		/// Disconnected. A TimeoutDisconnect raises only StatusReceived and then Disconnected.
		/// </summary>
		public void OnStatusChanged(StatusCode statusCode)
		{
			Status = statusCode;

			Debug.Log("status: "+statusCode);

			if (statusCode == StatusCode.DisconnectByServerLogic)
			{
				DoubleLogin.SafeInvoke();
			}


			if (StatusReceived != null)
			{
				StatusReceived(statusCode);
			}

			if (Status == StatusCode.Disconnect || 
				Status == StatusCode.DisconnectByServerLogic ||
				Status == StatusCode.DisconnectByServerUserLimit ||
				Status == StatusCode.TimeoutDisconnect)
			{
				if(Disconnected != null)
				{
					Disconnected();
				}
			}
		}

		/// <summary>
		/// EventReceived fires for every event code, including codes the switch does not handle;
		/// those raise nothing more.
		/// </summary>
		public void OnEvent(EventData eventData)
		{
			Debug.Log("Event received "+((EventCode)eventData.Code));
			EventReceived.SafeInvoke(eventData);

			switch((EventCode)eventData.Code)
			{

			    case EventCode.Start:
			        // The argument is evaluated before SafeInvoke is called, so the parameters are
			        // deserialized even when no handler is attached.
			        Started.SafeInvoke(TransferObject.Deserialize<GameStartMessage>(eventData.Parameters));
			        break;
			    case EventCode.TurnWait:
			        TurnWait.SafeInvoke(TransferObject.Deserialize<TurnWaitMessage>(eventData.Parameters));
			        break;
			    case EventCode.TurnResponse:
			        TurnResponse.SafeInvoke(TransferObject.Deserialize<TurnResponseMessage>(eventData.Parameters));
			        break;
			    case EventCode.NextRound:
			        NextRound.SafeInvoke(TransferObject.Deserialize<NextRoundMessage>(eventData.Parameters));
			        break;
			    case EventCode.GameOver:
			        GameOver.SafeInvoke(TransferObject.Deserialize<GameOverMessage>(eventData.Parameters));
			        break;
			    case EventCode.Update:
			        UpdateView.SafeInvoke();
			        break;
                // A server-side duplicate login reaches the same DoubleLogin event as the
                // DisconnectByServerLogic status.
                case EventCode.LoginDisconnect:
                    DoubleLogin.SafeInvoke();
                    break;
			}
		}

		public PhotonPeer Peer{ get; private set; }

		/// <summary>
		/// Applies HobConnectState as the machine's state rather than running it as a one-off
		/// command; the token follows that state until it finishes.
		/// </summary>
		public AsyncToken<StateCommand> Connect()
		{
			return StateMachine.ApplyState<HobConnectState>().AsyncToken;
		}

		/// <summary>
		/// Runs the HobLoginCommand flow, unlike the overload below, which sends the Login
		/// operation with the caller's message directly.
		/// </summary>
		public AsyncToken<StateCommand> Login()
		{
			return StateMachine.Execute<HobLoginCommand>().AsyncToken;
		}

		public AsyncToken<HobRemoteCommand> UpdatePersonName (string name)
		{
			return Execute(OperationCode.UpdatePersonName, new UpdatePersonNameMessage(name));
		}

		public AsyncToken<HobRemoteCommand> GetProfile (string playerId)
		{
			return Execute(OperationCode.GetPersonProfile, new GetPersonProfileMessage(playerId));
		}

		public AsyncToken<HobRemoteCommand> CheckEmail (string email)
		{
			return Execute(OperationCode.FindUserByEmail, new FindUserByEmailMessage(email));
		}

		public AsyncToken<HobRemoteCommand> Login(LoginMessage message)
		{
			return Execute(OperationCode.Login, message);
		}

		public AsyncToken<HOB.Net.Commands.HobRemoteCommand> GetAllTurns(HOB.Net.Messages.GameChallange.FindChallengesMessage message)
		{
			return Execute(OperationCode.FindAllChallenges, message);
		}

		public AsyncToken<HOB.Net.Commands.HobRemoteCommand> StartChallenge(HOB.Net.Messages.GameChallange.StartChallengeMessage message)
		{
			return Execute(OperationCode.StartChallenge, message);
		}

		public SyroLio.Core.AsyncToken<HOB.Net.Commands.HobRemoteCommand> CreateMatch(HOB.Net.Messages.GameChallange.CreateChallengeMessage message)
		{
			return Execute(OperationCode.CreateChallenge, message);
		}

		public SyroLio.Core.AsyncToken<HOB.Net.Commands.HobRemoteCommand> AcceptMatch(HOB.Net.Messages.GameChallange.AcceptChallengeMessage message)
		{
			return Execute(OperationCode.AcceptChallenge, message);
		}

		/// <summary>
		/// Unlike the Execute-based methods, these return the state machine's StateCommand token as
		/// is, without an adapter to HobRemoteCommand.
		/// </summary>
		public AsyncToken<StateCommand> UpdateMatch(HOB.Net.Messages.GameChallange.UpdateChallengeMessage message)
		{
			return StateMachine.Execute<HobRemoteCommand>(OperationCode.UpdateChallenge, message).AsyncToken;
		}

		public AsyncToken<StateCommand> DeleteMatch(HOB.Net.Messages.GameChallange.DeleteChallengeMessage message)
		{
			return StateMachine.Execute<HobRemoteCommand>(OperationCode.DeleteChallenge, message).AsyncToken;
		}

		public AsyncToken<StateCommand> UpdatePerson(HOB.Net.Messages.Person.UpdatePersonMessage message)
		{
			return StateMachine.Execute<HobRemoteCommand>(OperationCode.UpdatePerson, message).AsyncToken;
		}

		public AsyncToken<StateCommand> RefreshChallenges(HOB.Net.Messages.GameChallange.RefreshChallengesMessage message)
		{
			return StateMachine.Execute<HobRemoteCommand>(OperationCode.RefreshChallenges, message).AsyncToken;
		}

		public AsyncToken<StateCommand> RefreshChallenge(HOB.Net.Messages.GameChallange.RefreshChallengeMessage message)
		{
			return StateMachine.Execute<HobRemoteCommand>(OperationCode.RefreshChallenge, message).AsyncToken;
		}

		protected override void Init()
		{
			base.Init();

			// Photon's DisconnectTimeout is in milliseconds, so an unanswered peer is dropped
			// after 15 seconds.
			Peer = new PhotonPeer(this, ConnectionProtocol.Udp);
			Peer.DisconnectTimeout = 15000;
		}

		public AsyncToken<FindRandomOpponentCommand> FindRandomOpponent(int buyIn)
		{
			// The buy-in is passed through as the command's start argument, and the token is
			// adapted so callers see FindRandomOpponentCommand.
			return new AsyncTokenAdapter<StateCommand, FindRandomOpponentCommand>(StateMachine.Execute<FindRandomOpponentCommand>(buyIn));
		}

		public AsyncToken<StateCommand> SendTurn (TurnMessage message)
		{
			UnityEngine.Debug.Log("Send message");
			return StateMachine.Execute<HobRemoteCommand>(OperationCode.Move, message).AsyncToken;
		}

		public AsyncToken<HOB.Net.Commands.HobRemoteCommand> GetMultipleProfiles(string[] ids)
		{
			return null;
		}

		public SyroLio.Core.AsyncToken<HOB.Net.Commands.HobRemoteCommand> DeleteGameChallenge(string challengeID)
		{
			return null;
		}

		public SyroLio.Core.AsyncToken<HOB.Net.Commands.HobRemoteCommand> JoinToTournament(GameType type)
		{
			return null;
		}

		/// <summary>
		/// Sends an operation with no message body by passing null as the message.
		/// </summary>
		public AsyncToken<HobRemoteCommand> Execute(OperationCode code)
		{
			return Execute(code, null);
		}

		/// <summary>
		/// Every message-based request here funnels through this method: the operation code and
		/// message become HobRemoteCommand arguments.
		/// </summary>
		public AsyncToken<HobRemoteCommand> Execute(OperationCode code, object message)
		{
			return new AsyncTokenAdapter<StateCommand, HobRemoteCommand>(StateMachine.Execute<HobRemoteCommand>(code, message));
		}

		/// <summary>
		/// Runs a command subtype with no arguments, so T has to know its own operation.
		/// </summary>
		public AsyncToken<T> Execute<T>() where T : HobRemoteCommand, new()
		{
			return new AsyncTokenAdapter<HobRemoteCommand, T>(StateMachine.Execute<T>());
		}

		protected override void Update()
		{
			base.Update();

			// Service sends queued operations and dispatches incoming data to this listener, so
			// every callback and event above is raised here on Unity's main thread. Without this
			// call, no responses ever arrive.
			Peer.Service();
		}



		public readonly StateMachine StateMachine;


    }
}
