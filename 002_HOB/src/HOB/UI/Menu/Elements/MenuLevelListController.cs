/*
 * Feeds a paged list with one row per user in the bound friend-list model and passes row and
 * scroll events outward. On start it registers itself as the list's controller, listens for page
 * changes and asks the list to rebuild. The list then pulls the row count, row height and each row
 * through the controller methods. Rows are reused from the list's queue, and only newly created
 * rows get the challenge handler. A new model rebuilds the list and scrolls back to the first
 * page.
 */
using SyroLio;
using SyroLio.UI;
using SyroLio.UI.Controls;
using System;
using UnityEngine;
using HOB.Domain;
using HOB.UI.FriendsList;
using HOB.UI.FriendsList.Components;

namespace HOB.UI.Menu.Elements
{
    public class MenuLevelListController : MGComponentWithModel<FriendListInfo>, MGListController
    {
        /// <summary>
        /// Raised with the friend whose row reported a challenge.
        /// </summary>
        public event Action<Friend> OnItemChallenge;
        public event Action<int> ChangedPageScrollList;
        /// <summary>
        /// Raised after each row gets its model, for both new and reused rows, so listeners can
        /// restyle it.
        /// </summary>
        public event Action<FriendListElement> OnMenuLevelListItemUpdate;

        private const string kDescriptionFormat = "{0}. {1}";
        /// <summary>
        /// Every row has this fixed height, whatever list asks.
        /// </summary>
        private const float kRowHeight = 277.0f;

        #region Inspector props

        [SerializeField]
        private MGList _mgList;

        #endregion Inspector props

        protected override void OnStart()
        {
            base.OnStart();
            _mgList.ListController = this;
            // Removed again in OnReleaseResources.
            _mgList.Scroll.Changed += OnScrollPageChanged;
            _mgList.InvalidateData();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _mgList.Scroll.Changed -= OnScrollPageChanged;

            foreach (MGComponent component in _mgList.RowList)
            {
                var element = component as FriendListElement;
                element.Challenge -= OnChallengeClicked;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Rebuilds the rows each time the component is enabled, so they match the current
            // model.
            _mgList.InvalidateData();
        }

        protected override void OnModelChanged(FriendListInfo model)
        {
            _mgList.InvalidateData();
            // Rebuilds first, then returns to page 0 with the default animation.
            MoveToPage(0);

        }

        /**   interface MGListController  **/

        public MGComponent GetListRow(MGList list, int rowIndex)
        {
            // A null result means no recycled row is available and a new one is made.
            var item = (FriendListElement)list.DequeueRow();

            if (null == item)
            {
                item = PrefabFactory.CreateInstance<FriendListElement>();
                // Subscribed only when the row is created, so a reused row keeps one handler and
                // does not raise duplicate challenge events.
                item.Challenge += OnChallengeClicked;
            }

            // rowIndex must be below GetListRowCount, that is, within Model.users.
            item.Model = Model.users[rowIndex];
            OnMenuLevelListItemUpdate.SafeInvoke(item);
            return item;
        }

        private void OnChallengeClicked(Friend obj)
        {
            OnItemChallenge.SafeInvoke(obj);
        }
        public float GetListRowHeight(MGList list)
        {
            return kRowHeight;
        }

        public int GetListRowCount()
        {
            // With no model the list has zero rows, so GetListRow never reads a null Model.
            return (Model != null) ? Model.users.Count : 0;
        }

        #region Nav methods

        private void OnScrollPageChanged(ScrollRectPageNavigator pageNavigator)
        {

            ChangedPageScrollList.SafeInvoke(pageNavigator.PageNumber);
        }

        /// <summary>
        /// Because withAnim defaults to true, the scroll is animated unless the caller passes
        /// false.
        /// </summary>
        public void MoveToPage(int index, bool withAnim = true)
        {
            _mgList.Scroll.MoveToPage(index, withAnim);
        }

        public void SetStartingPage(int index)
        {
        }

        #endregion Nav methods
    }
}
