/*
 * Redraws the challenge list under ElementsParent whenever the model changes. It reuses pooled
 * GameChallengeComponent instances and creates new ones only when the list outgrows the pool. The
 * headers Waiting, Finished and YourTurn each appear just before the first challenge of their
 * type. The model is walked in order, and every header and element takes the next sibling index.
 * Pooled items beyond the current count stay hidden.
 */
using System.Collections.Generic;
using HOB.UI.Components;
using HOB.UI.MainMenu.Components;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace HOB.UI.MainMenu
{
    public class MainMenuSceneView : MGComponentWithModel<MainMenuModel>
    {
        public PlayerButtonsComponent PlayerButtons;

        public StartGameButtonsComponent StartGameButtons;

        public SearchingDialogComponent SearchingDialog;

        public MessageDialogComponent MessageDialog;

        public SelectLanguagePopUp SelectLanguagePopUp;

        public Button SettingsButton;

        public Transform Waiting;

        public Transform Finished;

        public Transform YourTurn;

        public Transform ElementsParent;

        [HideInInspector]
        public List<GameChallengeComponent> GameChallengeComponentsPool = new List<GameChallengeComponent>();

        public ConsistantTextSize ConsistantTextSize;

        /// <summary>
        /// Everything is hidden first and the headers are moved to index 0, so leftovers from a
        /// longer earlier list don't stay visible.
        /// </summary>
        protected override void OnModelChanged(MainMenuModel model)
        {
            for (int i = 0; i < GameChallengeComponentsPool.Count; i++)
            {
                GameChallengeComponentsPool[i].gameObject.SetActive(false);
            }

            Waiting.gameObject.SetActive(false);
            Finished.gameObject.SetActive(false);
            YourTurn.gameObject.SetActive(false);
            Waiting.SetSiblingIndex(0);
            Finished.SetSiblingIndex(0);
            YourTurn.SetSiblingIndex(0);

            bool waiting = false;
            bool finished = false;
            bool yourTurn = false;

            // count is the running sibling index shared by headers and elements. For example,
            // [YourTurn, YourTurn, Waiting] gives the YourTurn header 0, elements 1 and 2, the
            // Waiting header 3 and its element 4.
            int count = 0;
            for (int i = 0; i < model.challenges.Count; i++)
            {
                GameChallengeComponent element = null;
                // The pool grows by one for each index past its size and never shrinks.
                if (GameChallengeComponentsPool.Count <= i)
                {
                    element = PrefabFactory.CreateInstance<GameChallengeComponent>();
                    GameChallengeComponentsPool.Add(element);
                }
                else
                {
                    element = GameChallengeComponentsPool[i];
                }
                element.Model = model.challenges[i];
                element.gameObject.SetActive(true);
                // Passing false keeps the element's local layout values relative to ElementsParent
                // instead of preserving its world position.
                element.transform.SetParent(ElementsParent, false);
                if (model.challenges[i].ChallengeType == GameChallengeType.Waiting && !waiting)
                {
                    waiting = true;
                    Waiting.SetSiblingIndex(count);
                    Waiting.gameObject.SetActive(true);
                    count++;
                }
                else if (model.challenges[i].ChallengeType == GameChallengeType.Finished && !finished)
                {
                    finished = true;
                    Finished.SetSiblingIndex(count);
                    Finished.gameObject.SetActive(true);
                    count++;
                }
                else if (model.challenges[i].ChallengeType == GameChallengeType.YourTurn && !yourTurn)
                {
                    yourTurn = true;
                    YourTurn.SetSiblingIndex(count);
                    YourTurn.gameObject.SetActive(true);
                    count++;
                }
                element.transform.SetSiblingIndex(count);
                count++;
            }
        }
    }
}
