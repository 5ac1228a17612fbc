/*
 * Exercises the state machine, scheduled updates, config storage and model-to-view notification
 * with small subclasses that only count what happens to them. Each test builds its own machine on
 * a fresh GameObject and drives time by calling PlayerLoop.Frame, so the results depend on the
 * frame step set in each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HOB.UI.Game.Configs;
using SyroLio.Core;
using SyroLio.Data;
using SyroLio.Data.Serialization;
using SyroLio.UI;
using UnityEngine;
using Xunit;

namespace HOB.Tests
{
    public class SyroLioTests
    {
        /// <summary>
        /// A command whose outcome the test decides by calling Finish, and which counts how often
        /// its resources are released.
        /// </summary>
        public class TestCommand : StateCommand
        {
            public int Released;

            public void Finish(bool success)
            {
                FinishCommand(success);
            }

            protected override void OnReleaseResources()
            {
                Released++;
            }
        }

        /// <summary>
        /// Asks for a repeating update every second of game time and cancels it on the third call,
        /// so Calls should stop at 3 however many frames follow.
        /// </summary>
        public class RepeatCommand : StateCommand
        {
            public int Calls;

            protected override void OnStart(object[] args)
            {
                ScheduleUpdate(1f, true);
            }

            protected override void OnScheduledUpdate()
            {
                if (++Calls == 3)
                    UnscheduleUpdate();
            }
        }

        /// <summary>
        /// Machine owner that ignores Next, so no state chains on after another finishes and the
        /// tests see only what they apply themselves.
        /// </summary>
        public class Container : MonoBehaviour, IStateMachineContainer
        {
            public void Next(StateCommand previousState)
            {
            }

            public GameObject GameObject => gameObject;
        }

        public class TestModel : Observable
        {
        }

        public class TestView : MGComponentWithModel<TestModel>
        {
            public int Changes;

            protected override void OnModelChanged(TestModel model)
            {
                Changes++;
            }
        }

        /// <summary>
        /// Resets the shared loop so that frames, commands and step settings left by an earlier
        /// test do not run into this one.
        /// </summary>
        public SyroLioTests()
        {
            PlayerLoop.Reset();
        }

        private static StateMachine NewMachine()
        {
            return new StateMachine(new GameObject("Container").AddComponent<Container>());
        }

        /// <summary>
        /// Logs "name:ok" on success and "name:fault" on failure, so the log shows both the order
        /// and the outcome each responder saw.
        /// </summary>
        private static Responder<StateCommand> Count(List<string> log, string name)
        {
            return new Responder<StateCommand>(c => log.Add(name + ":ok"), c => log.Add(name + ":fault"));
        }

        [Fact]
        public void FinishCommandFiresOnceReleasesExecutedAndAnswersLateResponders()
        {
            var machine = NewMachine();
            var log = new List<string>();
            var done = machine.Execute<TestCommand>();
            done.AsyncToken.AddResponder(Count(log, "a"));
            done.AsyncToken.AddResponder(Count(log, "b"));
            // The second Finish is expected to change nothing: the log holds a single "a:ok" and
            // "b:ok", and FinishedWithSuccess stays true.
            done.Finish(true);
            done.Finish(false);
            var failed = machine.Execute<TestCommand>();
            failed.AsyncToken.AddResponder(Count(log, "c"));
            failed.Finish(false);
            // Added after the command has already failed, yet it is still expected to get the
            // fault at once.
            failed.AsyncToken.AddResponder(Count(log, "late"));
            Assert.Equal(new[] { "a:ok", "b:ok", "c:fault", "late:fault" }, log);
            Assert.True(done.FinishedWithSuccess);
            Assert.Equal(1, done.Released);
            PlayerLoop.Frame();
            // After one frame both finished commands are expected to compare equal to null, so
            // they are gone by the next frame.
            Assert.True(done == null && failed == null);
        }

        [Fact]
        public void ApplyStateReleasesPreviousStateAndFaultsItWhenUnfinished()
        {
            var machine = NewMachine();
            var log = new List<string>();
            var first = machine.ApplyState<TestCommand>();
            first.AsyncToken.AddResponder(Count(log, "first"));
            var second = machine.ApplyState<TestCommand>();
            second.AsyncToken.AddResponder(Count(log, "second"));
            // Finishing a state does not release it; Released stays 0 until the next ApplyState
            // replaces it.
            second.Finish(true);
            Assert.Equal(0, second.Released);
            // Replacing the states is expected to fault the unfinished first one and release each
            // replaced state once, leaving the new state unreleased and current.
            var third = machine.ApplyState<TestCommand>();
            Assert.Equal(new[] { "first:fault", "second:ok" }, log);
            Assert.Equal(new[] { 1, 1, 0 }, new[] { first.Released, second.Released, third.Released });
            Assert.Same(third, machine.State);
        }

        [Fact]
        public void ScheduleUpdateRepeatsUntilUnscheduled()
        {
            var command = NewMachine().Execute<RepeatCommand>();
            // At 0.5 s a frame, ten frames are 5 s of game time, room for five updates; getting
            // exactly 3 proves that UnscheduleUpdate stops the repeats.
            PlayerLoop.FixedStep = 0.5f;
            try
            {
                for (int i = 0; i < 10; i++)
                    PlayerLoop.Frame();
            }
            finally
            {
                // Set back to 0 even when a frame throws, so the step does not carry over into the
                // next test.
                PlayerLoop.FixedStep = 0;
            }
            Assert.Equal(3, command.Calls);
        }

        [Fact]
        public void ConfigSavesAndLoadsThroughJsonAndMissingFileGivesNewConfig()
        {
            var name = "syrolio-test-" + Guid.NewGuid().ToString("N");
            // Loading a name with no saved file is expected to give a new model with Person
            // already set, not to fail.
            var model = AppModel.Load(StorageType.Documents, name);
            Assert.False(AppModel.IsExists(StorageType.Documents, name));
            Assert.NotNull(model.Person);
            model.Person.Name = "Kari";
            model.PersonProfile.Opponents.Add("p2");
            model.IsFacebookUser = true;
            model.Save(StorageType.Documents, name);
            try
            {
                var loaded = AppModel.Load(StorageType.Documents, name);
                Assert.Equal(("Kari", "p2", true), (loaded.Person.Name, loaded.PersonProfile.Opponents[0], loaded.IsFacebookUser));
            }
            finally
            {
                // The saved file is found again from the storage folder and the name with its
                // extension, and removed even if the checks fail.
                File.Delete(Path.Combine(AppModel.GetPath(StorageType.Documents), AppModel.GetNameWithExtension(name)));
            }

            var words = new WordsConfig();
            words.cities["O"] = new List<string> { "oslo" };
            var stream = new MemoryStream();
            new JSonSerializationPolicy().Store(words, stream);
            // Rewinds the stream written by Store so that Load reads the words from the start.
            stream.Position = 0;
            var restored = WordsConfig.Load(StorageType.StreamingAssets, WordsConfig.path, stream);
            Assert.Equal("oslo", restored.GetListByCategory(Category.City)["O"][0]);
        }

        [Fact]
        public void ViewOnModelChangedRunsOnModelAssignmentAndOnSetChanged()
        {
            var view = new GameObject("View").AddComponent<TestView>();
            var model = new TestModel();
            // Assigning the model alone counts as one change; SetChanged then adds a second.
            view.Model = model;
            Assert.Equal(1, view.Changes);
            model.SetChanged();
            Assert.Equal(2, view.Changes);
        }
    }
}
