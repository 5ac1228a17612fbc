/*
 * Entry point of the game scene. OnStart reads the challenge, the opponent and optional extras
 * from the scene arguments, fills the model and view, then picks the first state by argument
 * count. Two arguments show round progress if either player has taken a turn, otherwise
 * initialization runs. Three show progress with the challenge's victory result. Four with the
 * creator flag show promotion. A GameOver event from the app switches to GameOverState once, and
 * the subscription is dropped on release. States reach the view, model and machine through the
 * public fields.
 */
namespace HOB.UI.Game
{
    using Domain;
    using Models;
    using SyroLio.UI;
    using SyroLio.Core;
    using Net;
    using States.New;
    using Net.Messages;
    using SyroLio.Data.Serialization;
    using States;
    using System.Collections.Generic;
    using Components;
    using MainMenu;
    using UnityEngine;
    
    [UISceneName("Game")]
    public class GameSceneController : UISceneController, IStateMachineContainer
    {
        public GameSceneView View;
        public GameModel Model;
        public StateMachine StateMachine;
        public GameChallenge Challenge;

        private bool isCreator;

        public GameSceneController()
        {
            // Creating the machine in the constructor means it exists before OnStart applies the
            // first state.
            this.StateMachine = new StateMachine(this);
        }

        public void Next(StateCommand previousState)
        {
            
        }

        public GameObject GameObject => this.gameObject;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            HobApp.Instance.GameOver += OnGameOver;

            this.Model = new GameModel();

            // Argument layout: [0] is the challenge and [1] the opponent. [2] is passed on to the
            // progress state when there are three arguments. [3] is the creator flag when there
            // are four.
            if (args.Length > 0)
            {
                this.Challenge = (GameChallenge)args[0];
                this.Model.Opponent = (Person)args[1];

                if (args.Length == 4)
                {
                    this.isCreator = (bool)args[3];
                }
            }

            // Assumes the local user is the recipient, then swaps the roles if the sender's id
            // equals the local person's id.
            var currentPlayer = this.Challenge.Recipient;
            var opponent = this.Challenge.Sender;

            if (this.Challenge.Sender.PersonId == AppModel.CurrentModelInstance.Person.Id)
            {
                currentPlayer = this.Challenge.Sender;
                opponent = this.Challenge.Recipient;
            }

            if (args.Length == 2 || args.Length == 4)
            {
                // The letter is computed only for two or four arguments, from the local player's
                // current turn.
                this.Model.Letter = this.Challenge.CurrentLetter(AppModel.CurrentModelInstance.Person.Id, this.Challenge.GetPlayer(AppModel.CurrentModelInstance.Person.Id).Turn);
            }
            
            this.Model.Score = currentPlayer.Score;
            // The opponent can be null, in which case the opponent score starts at 0.
            this.Model.OpponentScore = opponent == null ? 0 : opponent.Score;

            this.View.Model = this.Model;

            // With no opponent the name is a random-player label. An opponent that hides its name
            // shows the localized "Opponent". An opponent that hides its image gets an empty
            // picture path.
            var opponentName = this.Model.Opponent == null ? Utills.LocalizationUtils.RandomPlayer : this.Model.Opponent.IsShowName ? this.Model.Opponent.Name : Language.Get("Opponent");
            var opponentPath = this.Model.Opponent == null ? string.Empty : this.Model.Opponent.IsShowImage ? this.Model.Opponent.PictureUrl : string.Empty;

            View.SetupPlayers(AppModel.CurrentModelInstance.Person.PictureUrl, opponentPath, AppModel.CurrentModelInstance.Person.Name, opponentName);
            View.consistantTextSize.m_TextList.Clear();

            for (int i = 0; i < View.FlagsPlayers.Count; i++)
            {
                // Every flag follows the sender's language: English uses the first sprite, any
                // other language the second.
                View.FlagsPlayers[i].sprite = Challenge.Sender.Language.Equals(LanguageCode.English) ? View.Flags[0] : View.Flags[1];
            }


            // Hides the progress screen and shows the top bar before a state is applied, so each
            // state starts from the same view.
            this.View.ProgressScreen.gameObject.SetActive(false);
            this.View.TopBar.SetActive(true);

            if (args.Length == 2)
            {
                if (currentPlayer.Turn > 0 || (opponent != null && opponent.Turn > 0))
                {
                    this.StateMachine.ApplyState<GameShowRoundProgressState>(this.Challenge);
                }
                else
                {
                    this.StateMachine.ApplyState<GameInitializationState>();
                }
            }
            else if (args.Length == 3)
            {
                this.StateMachine.ApplyState<GameShowRoundProgressState>(this.Challenge, this.Challenge.VictoryReason, this.Challenge.WinnerId, args[2]);
            }
            else if (this.isCreator)
            {
                this.StateMachine.ApplyState<GameShowPromotionState>(this.Challenge);
            }
        }

        private void OnGameOver(GameOverMessage message)
        {
            Debug.Log(message.Winner.Id);
            // Ignores repeated GameOver messages so the report state is not restarted while it is
            // showing.
            if (StateMachine.State is GameOverState)
            {
                return;
            }
             
            StateMachine.ApplyState<GameOverState>(message.VictoryReason, message.Winner.Id);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            MonoSingleton<HobApp>.Instance.GameOver -= OnGameOver;
        }

        /// <summary>
        /// Unsubscribes itself, then reconnects. Success and failure both lead back to the main
        /// menu.
        /// </summary>
        private void OnDisconnected()
        {
            MonoSingleton<HobApp>.Instance.Disconnected -= OnDisconnected;
            MonoSingleton<HobApp>.Instance.Connect().AddResponder(
                new Responder<StateCommand>(this.OnConnect, this.OnError));
        }


        /// <summary>
        /// A result of 0 or more is shown, and only above 0 counts as correct. 10 is shown and
        /// correct with 10 points, 0 is shown and wrong, and -1 is hidden. The order is country,
        /// city, fruit, animal.
        /// </summary>
        public List<Answer> GetAnswers(string coutry, string city, string fruit, string animal, float countryResult, float cityResult, float fruitResult, float animalResult)
        {
            var result = new List<Answer>
            {
                new Answer {value = coutry, isCorrect = countryResult > 0, category = Configs.Category.Country, Show = countryResult >= 0, Points = countryResult },
                new Answer {value = city, isCorrect = cityResult > 0, category = Configs.Category.City, Show = cityResult >= 0, Points = cityResult  },
                new Answer {value = fruit, isCorrect = fruitResult > 0, category = Configs.Category.Fruit, Show = fruitResult >= 0, Points = fruitResult  },
                new Answer {value = animal, isCorrect = animalResult > 0, category = Configs.Category.Animal, Show = animalResult >= 0, Points = animalResult  },
                
            };

            return result;
        }

        private void OnError(StateCommand obj)
        {
            this.OnHome();
        }

        private void OnConnect(StateCommand obj)
        {
            this.OnHome();
        }


        public void OnHome()
        {
            this.LoadScene<MainMenuSceneController>();
        }
    }
}
