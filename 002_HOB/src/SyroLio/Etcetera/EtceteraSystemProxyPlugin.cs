/*
 * Base for platform proxies that reach an external plugin purely through reflection, so nothing
 * here depends on that plugin at compile time. TryToInit resolves the plugin and manager types by
 * name in one assembly; until both are set, AddMethod, RemoveMethod and Call return without doing
 * anything. Subclasses map the abstract API onto the plugin's methods and the manager's events.
 * The Type itself is passed as the invocation target, which reflection ignores for static members.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

namespace SyroLio.Etcetera {
    abstract class EtceteraSystemProxyPlugin {
        public abstract event Action<string> alertButtonClickedEvent;
        public abstract event Action promptCancelledEvent;
        public abstract event Action imagePickerCancelledEvent;
        public abstract event Action<string> imagePickerChoseImageEvent;

        public abstract void showAlert(string title, string message, string positiveButton);
        public abstract void showAlert(string title, string message, string positiveButton, string negativeButton);
        public abstract void showProgressDialog(string title, string message);
        public abstract void hideProgressDialog();
        public abstract void promptForPhoto(float scaledToSize, PluginPhotoPromptType promptType, float jpegCompression, bool allowsEditing);
        public abstract void resizeImageAtPath(string path, float scale, float width, float height);
        public abstract void setPasteboardString(string copiedMessage);
        public abstract void showEmailComposer(string toAddress, string subject, string text, bool isHTML);
        public abstract bool isSMSComposerAvailable();

        public EtceteraSystemProxyPlugin(String pluginType, String managerType) {
            _pluginType = pluginType;
            _managerType = managerType;
        }

        /// <returns>true: if plugin successfull initialized</returns>
        public bool TryToInit(Assembly assembly) {
            // After success, later assemblies are not searched, so the caller can keep passing
            // every assembly without overwriting the found types.
            if (_plugin != null && _manager != null) {
                return false;
            }

            try {
                // With throwOnError set to true, a missing name throws instead of returning null.
                // That lands in the catch, which logs the plugin as not found for this assembly.
                var temp = assembly.GetType(_pluginType, true);
                // In the editor the type is not kept, so the proxy stays uninitialised and every
                // later member call is a no-op.
                if (temp != null && !Application.isEditor) {
                    _plugin = temp;
                    // _plugin is set before this lookup. If the manager type is missing, _manager
                    // stays null, and the null checks elsewhere treat the proxy as uninitialised.
                    _manager = assembly.GetType(_managerType, true);
                    MonoLog.LogFormat(Core.MonoLogChannel.Plugins, "Find {0} plugin", GetType().Name);
                    return true;
                }
            } catch {
                MonoLog.LogFormat(Core.MonoLogChannel.PluginsException, "Can`t find {0} plugin", GetType().Name);
            }
            return false;
        }

        protected void AddMethod(string methodName, params object[] args) {
            if (_plugin == null || _manager == null) {
                return;
            }
            // args holds the handler delegate, and invoking the event's add accessor subscribes it
            // on the manager's event.
            var method = _manager.GetEvent(methodName).GetAddMethod();
            try {
                method.Invoke(_manager, args);
            } catch (Exception ex) {
                MonoLog.LogException(Core.MonoLogChannel.PluginsException, ex, "Can`t invoke {0}", methodName);
            }
        }

        protected void RemoveMethod(string methodName, params object[] args) {
            if (_plugin == null || _manager == null) {
                return;
            }
            var method = _manager.GetEvent(methodName).GetRemoveMethod();
            method.Invoke(_manager, args);
        }

        protected object Call(string methodName, params object[] args) {
            if (_plugin == null || _manager == null) {
                return null;
            }

            // The overload is chosen from the runtime types of the arguments, so values must match
            // the plugin's signature exactly. For example, a boxed float selects a float
            // parameter, not a double.
            var types = new List<Type>();
            foreach (var arg in args) {
                // A null argument stands for a string, the only kind of reference the proxies pass.
                types.Add(arg != null ? arg.GetType() : typeof(string));
            }

            object result = null;
            try {
                // If no overload matches, GetMethod returns null. The resulting exception is
                // caught and logged like a failed invocation, and null is returned.
                result = _plugin.GetMethod(methodName, types.ToArray()).Invoke(_plugin, args);
            } catch (Exception ex) {
                MonoLog.LogException(Core.MonoLogChannel.PluginsException, ex, "Can`t invoke {0}", methodName);
            }

            return result;
        }

        /// <summary>
        /// Plugin type whose methods Call invokes; null until TryToInit succeeds.
        /// </summary>
        private Type _plugin;
        /// <summary>
        /// Manager type whose events AddMethod and RemoveMethod reach; null until TryToInit finds
        /// it.
        /// </summary>
        private Type _manager;

        /// <summary>
        /// Full type names given by the subclass constructor and looked up in each assembly by
        /// TryToInit.
        /// </summary>
        private readonly String _pluginType;
        private readonly String _managerType;
    }
}
