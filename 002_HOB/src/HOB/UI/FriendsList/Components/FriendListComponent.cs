/*
 * Renders a friend list by reusing a pool of row elements, one per user.
 */
namespace HOB.UI.FriendsList.Components
{
    using System.Collections.Generic;
    using SyroLio.UI;
    using UnityEngine;

    public class FriendListComponent : MGComponentWithModel<FriendListInfo>
    {
        public Transform ElementsParent;
        public List<FriendListElement> ElementsPool = new List<FriendListElement>();
        protected override void OnModelChanged(FriendListInfo model)
        {
            // All pooled elements are hidden first and only the first users.Count are shown again;
            // the pool grows but never shrinks. With 3 pooled and 5 users, rows 0 to 2 are reused
            // and two are created; a later list of 2 leaves row 2 hidden.
            for (int i = 0; i < ElementsPool.Count; i++)
            {
                ElementsPool[i].gameObject.SetActive(false);
            }
            Debug.Log("dsfsfs");
            var itemsCount = model.users.Count;


            for (int i = 0; i < itemsCount; i++)
            {
                FriendListElement element = null;
                if (i < ElementsPool.Count)
                {
                    element = ElementsPool[i];
                }
                else
                {
                    element = PrefabFactory.CreateInstance<FriendListElement>();
                    ElementsPool.Add(element);
                }

                ElementsPool[i].gameObject.SetActive(true);

                element.transform.SetParent(ElementsParent, false);

                element.Model = model.users[i];
            }
        }

       
    }
}
