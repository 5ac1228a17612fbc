/*
 * Static facade that fans each call and event subscription out to every platform proxy that
 * initialised when the type was first used. The static constructor tries the two proxies against
 * the executing assembly first and then against every loaded assembly, keeping those whose
 * TryToInit succeeds. If none succeeds, the array is empty: every call and subscription does
 * nothing, and isSMSComposerAvailable returns false.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SyroLio.Etcetera {
    public static class EtceteraProxyPlugin {
        /// <summary>
        /// Each accessor forwards the handler to every initialised proxy. Because _plugins is fixed
        /// once the static constructor finishes, a handler is added to and removed from the same
        /// set of proxies.
        /// </summary>
        public static event Action<string> alertButtonClickedEvent {
            add {
                foreach (var temp in _plugins) {
                    temp.alertButtonClickedEvent += value;
                }
            }
            remove {
                foreach (var temp in _plugins) {
                    temp.alertButtonClickedEvent -= value;
                }
            }
        }

        public static event Action promptCancelledEvent {
            add {
                foreach (var temp in _plugins) {
                    temp.promptCancelledEvent += value;
                }
            }
            remove {
                foreach (var temp in _plugins) {
                    temp.promptCancelledEvent -= value;
                }
            }
        }

        public static event Action imagePickerCancelledEvent {
            add {
                foreach (var temp in _plugins) {
                    temp.imagePickerCancelledEvent += value;
                }
            }
            remove {
                foreach (var temp in _plugins) {
                    temp.imagePickerCancelledEvent -= value;
                }
            }
        }

        public static event Action<string> imagePickerChoseImageEvent {
            add {
                foreach (var temp in _plugins) {
                    temp.imagePickerChoseImageEvent += value;
                }
            }
            remove {
                foreach (var temp in _plugins) {
                    temp.imagePickerChoseImageEvent -= value;
                }
            }
        }

        public static void showAlert(string title, string message, string positiveButton) {
            Array.ForEach(_plugins, (EtceteraSystemProxyPlugin temp) => { temp.showAlert(title, message, positiveButton); });
        }

        public static void showAlert(string title, string message, string positiveButton, string negativeButton) {
            Array.ForEach(_plugins, (EtceteraSystemProxyPlugin temp) => { temp.showAlert(title, message, positiveButton, negativeButton); });
        }

        public static void showProgressDialog(string title, string message) {
            Array.ForEach(_plugins, (EtceteraSystemProxyPlugin temp) => { temp.showProgressDialog(title, message); });
        }

        public static void hideProgressDialog() {
            Array.ForEach(_plugins, (EtceteraSystemProxyPlugin temp) => { temp.hideProgressDialog(); });
        }

        /// <summary>
        /// All arguments pass through unchanged, and each proxy decides which of them its plugin
        /// uses.
        /// </summary>
        public static void promptForPhoto(float scaledToSize, PluginPhotoPromptType promptType, float jpegCompression, bool allowsEditing) {
            Array.ForEach(_plugins, (EtceteraSystemProxyPlugin temp) => { temp.promptForPhoto(scaledToSize, promptType, jpegCompression, allowsEditing); });
        }

        public static void resizeImageAtPath(string path, float scale, float width, float height) {
            Array.ForEach(_plugins, (EtceteraSystemProxyPlugin temp) => { temp.resizeImageAtPath(path, scale, width, height); });
        }

        public static void setPasteboardString(string copiedMessage) {
            Array.ForEach(_plugins, (EtceteraSystemProxyPlugin temp) => { temp.setPasteboardString(copiedMessage); });
        }

        public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML) {
            Array.ForEach(_plugins, (EtceteraSystemProxyPlugin temp) => { temp.showEmailComposer(toAddress, subject, text, isHTML); });
        }

        /// <summary>
        /// This ORs the answers of all proxies. The plugin call stands first in the expression, so
        /// every proxy is still queried after one has returned true.
        /// </summary>
        public static bool isSMSComposerAvailable() {
            var isSMSComposerAvailable = false;
            foreach (var plugin in _plugins) {
                isSMSComposerAvailable = plugin.isSMSComposerAvailable() || isSMSComposerAvailable;
            }
            return isSMSComposerAvailable;
        }

        /// <summary>
        /// Proxies whose TryToInit succeeded; assigned once by the static constructor.
        /// </summary>
        private static EtceteraSystemProxyPlugin[] _plugins;

        static EtceteraProxyPlugin() {
            // Both proxies are always tried. TryToInit refuses in the editor, so there this array
            // ends up empty.
            var temp = new EtceteraSystemProxyPlugin[] { new EtceteraAndroidProxyPlugin(), new EtceteraUnityProxyPlugin() };

            var initializedPlugins = new HashSet<EtceteraSystemProxyPlugin>();
            var assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            // The executing assembly is searched first. It also appears in the loaded list, but
            // proxies already in initializedPlugins are skipped, so the repeat only costs a loop
            // pass.
            assemblies.Insert(0, Assembly.GetExecutingAssembly());
            foreach (var assembly in assemblies) {
                foreach (var plugin in temp) {
                    if (initializedPlugins.Contains(plugin)) {
                        continue;
                    }
                    if (plugin.TryToInit(assembly)) {
                        initializedPlugins.Add(plugin);
                    }
                }
            }

            // HashSet enumeration order is unspecified, so the proxies may be called in either
            // order.
            _plugins = new EtceteraSystemProxyPlugin[initializedPlugins.Count];
            initializedPlugins.CopyTo(_plugins);
        }
    }
}
