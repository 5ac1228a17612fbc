/*
 * A static facade over a lazily created instance, which is also the default BlockerHandler. Load
 * methods record the target controller type, push arguments onto a shared stack and load the scene
 * named by the type's UISceneNameAttribute. A controller then pops its arguments with PollArgs,
 * and RegisterController pushes it on a controller stack, raising SceneLoaded for scene
 * controllers. OpenPopUp pushes arguments before creating the prefab, closes an existing singleton
 * first, and sets the sorting order from the pop-up count. The blocker disables the EventSystem
 * and can also show a native progress dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Linq;
using SyroLio.Core;
using SyroLio.Etcetera;
using SyroLio.UI.Commands;

namespace SyroLio.UI
{
    public sealed class UIManager : BlockerHandler
    {
        #region Delegates
        /// <summary>
        /// A Delegate of a Event is called when a Scene is loaded.
        /// </summary>
        public delegate void SceneLoadedEventDelegate();
        public delegate void SceneUnloadedEventDelegate(UISceneController controller);
        public delegate void PopUpIsOpenEventDelegate(UIPopUpController popUpController);
        public delegate void ButtonClickedEventDelegate(ExtendedButton button);
        #endregion

        #region Fields
        /// <summary>
        /// Pop-ups in opening order. The count at opening time sets each pop-up's sorting order.
        /// </summary>
        private readonly List<UIPopUpController> _popUps;
        private static UIManager _instance;
        /// <summary>
        /// The instance, created when the class is first used, so it is set before any blocker
        /// call; an app may then put its own handler here.
        /// </summary>
        public static BlockerHandler BlockerHandler = Instance;
        /// <summary>
        /// These backing delegates are null when nothing has subscribed, so every raise checks for
        /// null first.
        /// </summary>
        private static SceneLoadedEventDelegate _sceneLoaded;
        private static SceneUnloadedEventDelegate _sceneUnloaded;
        private static PopUpIsOpenEventDelegate _popUpIsOpen;
        private static ButtonClickedEventDelegate _buttonClicked;
        internal Camera PopUpCamera;
        public static string TitleText = "Title";
        public static string LoadingText = "Loading...";
        public static int StartingSortingOrder = 100;
        /// <summary>
        /// While this is null, showing the blocker does nothing and IsShowedBlocker reads false.
        /// </summary>
        public static EventSystem EventSystem;
        private static UISceneController _currentSceneController;
        /// <summary>
        /// Pushed by RegisterController and popped by UnregisterController. The top scene
        /// controller becomes CurrentSceneController.
        /// </summary>
        private static Stack<UIController> _controllers = new Stack<UIController>();
        /// <summary>
        /// Last in, first out: when two pushes happen before a poll, the second array is returned
        /// first.
        /// </summary>
        private static Stack<object[]> _args=new Stack<object[]>();
        private static Type _currentSceneType;
        #endregion 
        #region Constructors

        private UIManager()
        {
            _popUps = new List<UIPopUpController>();
            BlockerHandler = this;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Get this instance.
        /// </summary>
        /// <value>The instance.</value>
        internal static UIManager Instance
        {
            get
            {
                // Created on first access and kept for the rest of the run.
                if (_instance == null)
                {
                    _instance = new UIManager();
                }

                return _instance;
            }
        }
        #endregion
        #region Events
        /// <summary>
        /// Occurs when scene loaded.
        /// </summary>
        public static event SceneLoadedEventDelegate SceneLoaded
        {
            add { _sceneLoaded += value; }
            remove { _sceneLoaded -= value; }
        }
        public static event SceneUnloadedEventDelegate SceneUnloaded
        {
            add { _sceneUnloaded += value; }
            remove { _sceneUnloaded -= value; }
        }
        public static event PopUpIsOpenEventDelegate PopUpIsOpen
        {
            add { _popUpIsOpen += value; }
            remove { _popUpIsOpen -= value; }
        }
        /// <summary>
        /// Occurs when an extended button is clicked.
        /// </summary>
        public static event ButtonClickedEventDelegate ButtonClicked
        {
            add { _buttonClicked += value; }
            remove { _buttonClicked -= value; }
        }
        #endregion

        #region Methods

        private static void OnPopUpClose(UIPopUpController popUp)
        {
            if (Instance._popUps.Contains(popUp))
            {
                Instance._popUps.Remove(popUp);
            }
            // Deactivating first hides the pop-up right away, since Destroy only takes effect at
            // the end of the frame.
            popUp.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(popUp.gameObject);
        }
        /// <summary>
        /// CurrentSceneController
        /// </summary>
        public static UISceneController CurrentSceneController
        {
            get { return _currentSceneController; }
        }
        internal static void RegisterController(UIController controller)
        {
            _controllers.Push(controller);
            // Only scene controllers become current and raise SceneLoaded. Other controllers are
            // just stacked.
            if (controller is UISceneController)
            {
                _currentSceneController = (UISceneController)controller;
                if (_sceneLoaded != null)
                {
                    _sceneLoaded();
                }
            }
        }
        internal static void UnregisterController()
        {
            // With an empty stack, nothing is popped or raised.
            if (_controllers.Count > 0)
            {
                var controller = _controllers.Pop();
                if (_sceneUnloaded != null)
                {
                    if (controller is UISceneController)
                        _sceneUnloaded(controller as UISceneController);
                }
            }
            // CurrentSceneController changes only when the new top is a scene controller.
            // Otherwise it keeps its previous value.
            if (_controllers.Count > 0)
            {
                if (_controllers.Peek() is UISceneController)
                {
                    _currentSceneController = (UISceneController)_controllers.Peek();
                }
            }

        }

        internal static void FireButtonClicked(ExtendedButton button)
        {
            if (_buttonClicked != null)
                _buttonClicked(button);
        }

        #endregion

        #region Static Methods
        /// <summary>
        /// Poll the arguments.
        /// </summary>
        /// <returns>The arguments.</returns>
        public static object[] PollArgs(UIController controller)
        {
            // Polling also makes a scene controller current, before RegisterController does.
            if (controller is UISceneController)
            {
                _currentSceneController = (UISceneController)controller;
            }

            if(_args.Count>0)
                return _args.Pop();
            // With no pushed arguments, the caller gets an empty array, never null.
            return new object[]{};
        }
        public static void PushArgs(params object[] args)
        {
            _args.Push(args);
        }

        /// <summary>
        /// Loads the scene bound to the controller type asynchronously.
        /// </summary>
        public static AsyncOperation Load(Type type)
        {
            return Load(type, new object[0]);
        }
        public static AsyncOperation Load(Type type, object[] args)
        {
            // CurrentSceneController stays null until the new scene's controller polls or
            // registers.
            _currentSceneController = null;
            _currentSceneType = type;
            _args.Push(args);

            UISceneNameAttribute nameAttribute = GetSceneNameAttribute(_currentSceneType);
            if (nameAttribute == null)
                throw new Exception(string.Format("Scene name for type {0} not defined. Use UISceneNameAttribute", _currentSceneType));
            MonoLog.Log(MonoLogChannel.Scene, "Load scene " + nameAttribute.Name);
            // The attribute chooses between additive and single loading.
            var mode = nameAttribute.IsAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single;
            return SceneManager.LoadSceneAsync(nameAttribute.Name, mode);
        }

        /// <summary>
        /// Same as Load, except the mode is always additive, whatever the attribute says.
        /// </summary>
        public static AsyncOperation LoadAdditive(Type type, object[] args)
        {
            _currentSceneController = null;
            _currentSceneType = type;
            _args.Push(args);

            UISceneNameAttribute nameAttribute = GetSceneNameAttribute(_currentSceneType);
            if (nameAttribute == null)
                throw new Exception(string.Format("Scene name for type {0} not defined. Use UISceneNameAttribute", _currentSceneType));
            MonoLog.Log(MonoLogChannel.Scene, "Load scene " + nameAttribute.Name);

            return SceneManager.LoadSceneAsync(nameAttribute.Name, LoadSceneMode.Additive);
        }

        public static void LoadImmediately (Type type, object[] args)
        {
            _currentSceneController = null;
            _currentSceneType = type;
            _args.Push (args);

            UISceneNameAttribute nameAttribute = GetSceneNameAttribute (_currentSceneType);
            if (nameAttribute == null)
                throw new Exception (string.Format ("Scene name for type {0} not defined. Use UISceneNameAttribute", _currentSceneType));
            MonoLog.Log (MonoLogChannel.Scene, "Load scene " + nameAttribute.Name);
            var mode = nameAttribute.IsAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single;
            // Loads synchronously with no AsyncOperation. Unity completes the load on the next
            // frame.
            SceneManager.LoadScene (nameAttribute.Name, mode);
        }



        /// <summary>
        /// Closes the pop up.
        /// </summary>
        /// <param name="controller">Controller.</param>
        public static void ClosePopUp(UIPopUpController controller)
        {
            // Remaining pop-ups keep their sorting orders. Destroy removes the GameObject at the
            // end of the frame.
            if (Instance._popUps.Contains(controller))
            {
                Instance._popUps.Remove(controller);
            }
            UnityEngine.Object.Destroy(controller.gameObject);
        }

        /// <summary>
       /// Count the pop ups.
       /// </summary>
       /// <value>The count.</value>
        public static int CountOpenedPopUps
        {
            // Unity's null comparison also excludes pop-ups that were destroyed without going
            // through ClosePopUp.
            get { return Instance._popUps.Count(temp => null != temp); }
        }
        #endregion
        public static UISceneNameAttribute GetSceneNameAttribute(Type type)
        {
            // Passing true includes inherited attributes. The first UISceneNameAttribute wins, and
            // null means the type has none.
            object[] attributes = type.GetCustomAttributes(true);
            foreach (var obj in attributes)
            {
                if (obj is UISceneNameAttribute)
                {
                    return obj as UISceneNameAttribute;
                }
            }
            return null;
        }
        #region PopUp main method         

        /// <summary>
        /// Opens the pop up.
        /// </summary>
        /// <returns>The pop up.</returns>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static T OpenPopUp<T>() where T : UIPopUpController
        {            
            return OpenPopUp<T>(new object[]{ });            
        }
        public static T OpenPopUp<T>(params object[] args) where T : UIPopUpController
        {
            bool isSingletone = false;
            // Passing false means only attributes declared on T itself count.
            foreach (var att in typeof (T).GetCustomAttributes(false)) 
            {
                if (att is SingletoneAttribute) 
                {
                    isSingletone = true;
                    break;
                }
            }
            if (isSingletone) 
            {
                // FindObjectOfType finds an active instance of T, and that one is closed before
                // the new one is created.
                UIPopUpController existedPopUp = GameObject.FindObjectOfType<T>();
                if (existedPopUp != null) 
                {
                    ClosePopUp (existedPopUp);
                }
            }

            // Pushed before instantiation, so the new controller's PollArgs gets these arguments.
            _args.Push(args);
            
            T script = PrefabFactory.CreateInstance<T>();

            // Listeners run before the pop-up is added to the list and before its sorting order is
            // set.
            if (_popUpIsOpen != null)
                _popUpIsOpen(script);
            
            Instance._popUps.Add(script);
            // The third open pop-up gets 30. After one of three closes, the next one opened also
            // gets 30.
            script.SortingOrder = Instance._popUps.Count * 10;
            
            return script;
        }
        /// <summary>
        /// Open a new pop up object
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="args">Arguments.</param>
        public static UIPopUpController OpenPopUp(Type type, params object[] args)
        {
            bool isSingletone = false;
            foreach (var att in type.GetCustomAttributes(false)) 
            {
                if (att is SingletoneAttribute) 
                {
                    isSingletone = true;
                    break;
                }
            }

            if (isSingletone) 
            {
                var existedPopUp = GameObject.FindObjectOfType(type) as UIPopUpController;
                if (existedPopUp != null) 
                {
                    ClosePopUp (existedPopUp);
                }
            }
        
            _args.Push(args);

            // The cast throws when type is not a UIPopUpController.
            var popup = (UIPopUpController)PrefabFactory.CreateInstance(type);

            if (_popUpIsOpen != null)
                _popUpIsOpen(popup);

            Instance._popUps.Add(popup);
            popup.SortingOrder = Instance._popUps.Count * 10;

            return popup;
        }
        #endregion

        #region Black screen blocker
        /// <summary>
        /// Shows the black screen blocker.
        /// </summary>
        /// <param name="withLoadingMessage">If set to <c>true</c> with loading message.</param>
        public static void ShowBlocker(bool withLoadingMessage = false)
        {
            // Routed through the replaceable handler rather than calling this class's methods
            // directly.
            BlockerHandler.HandleShowBlocker(withLoadingMessage);
        }
        /// <summary>
        /// Hides the black screen blocker.
        /// </summary>
        public static void HideBlocker()
        {
            BlockerHandler.HandleHideBlocker();
        }
        /// <summary>
        /// Sets this true if black blocker is showed.
        /// </summary>
        /// <value>The is blocked.</value>
        public static bool IsShowedBlocker
        {
            get
            { 
                return BlockerHandler.GetIsShowedBlocker();
            }
        }
        #endregion

        public static void ShowWarningDialog(string message, Action<PromptDialogCommand> onPromtDialogClose)
        {
            MonoLog.LogWarning(MonoLogChannel.UI, message);
            // The callback is registered as a responder on the command's async token.
            MonoCommand.Execute<PromptDialogCommand>(
                new PromptDialogCommand.Parameters(message)).AsyncToken.AddResponder(
                    new Responder<PromptDialogCommand>(onPromtDialogClose));
        }
        public static void ShowWarningDialog(string message)
        {
            MonoLog.LogWarning(MonoLogChannel.UI, message);
            MonoCommand.Execute<PromptDialogCommand>(
                new PromptDialogCommand.Parameters(message));
        }

        #region BlackScreenBlockerHandler
        /// <summary>
        /// Handles logic of the showing black screen blocker.
        /// </summary>
        /// <param name="withLoadingMessage">If set to <c>true</c> with loading message.</param>
        public void HandleShowBlocker(bool withLoadingMessage = false)
        {
            // The lock only serializes these two handlers against each other.
            lock (Instance)
            {
                // The check runs before the EventSystem is disabled. Showing the blocker twice
                // therefore opens the dialog only once, because the second call already reads as
                // blocked.
                if (withLoadingMessage && !IsShowedBlocker && null != EventSystem)
                {
                    EtceteraProxyPlugin.showProgressDialog(TitleText, LoadingText);
                }
                if (null != EventSystem)
                {
                    EventSystem.enabled = false;
                }
            }
        }
        /// <summary>
        /// Handlers the logic of the hiding black screen blocker
        /// </summary>
        public void HandleHideBlocker()
        {
            lock (Instance)
            {
                // Called on every hide, even when no dialog was shown.
                EtceteraProxyPlugin.hideProgressDialog();
                if (null != EventSystem)
                    EventSystem.enabled = true;
            }
        }
        public bool GetIsShowedBlocker()
        {
            // Any code that disables the EventSystem also makes this read as blocked.
            return null != EventSystem && false == EventSystem.enabled;
        }
        #endregion
    }
}
