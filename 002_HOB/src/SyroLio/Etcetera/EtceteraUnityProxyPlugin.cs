/*
 * Proxy for the second plugin binding. It maps the common API onto that binding's method and event
 * names through the base class's reflective helpers. Each event maps to a single manager event.
 * Most arguments are forwarded, some of them reshaped: alert buttons become a string array and
 * resize sizes are pre-scaled.
 */
using UnityEngine;
using System;

namespace SyroLio.Etcetera {
    sealed class EtceteraUnityProxyPlugin : EtceteraSystemProxyPlugin {
        public EtceteraUnityProxyPlugin()
            : base("Prime31.EtceteraBinding", "Prime31.EtceteraManager") {
        }

        #region EtceteraSystemProxyPlugin implementation

        public override event Action<string> alertButtonClickedEvent {
            add {
                AddMethod("alertButtonClickedEvent", value);
            }
            remove {
                RemoveMethod("alertButtonClickedEvent", value);
            }
        }

        public override event Action promptCancelledEvent {
            add {
                AddMethod("promptCancelledEvent", value);
            }
            remove {
                RemoveMethod("promptCancelledEvent", value);
            }
        }

        public override event Action imagePickerCancelledEvent {
            add {
                AddMethod("imagePickerCancelledEvent", value);
            }
            remove {
                RemoveMethod("imagePickerCancelledEvent", value);
            }
        }

        public override event Action<string> imagePickerChoseImageEvent {
            add {
                AddMethod("imagePickerChoseImageEvent", value);
            }
            remove {
                RemoveMethod("imagePickerChoseImageEvent", value);
            }
        }

        public override void showAlert(string title, string message, string positiveButton) {
            // The buttons are packed into a string array, so Call looks for an overload taking
            // (string, string, string[]).
            Call("showAlertWithTitleMessageAndButtons", title, message, new string[] { positiveButton });
        }

        public override void showAlert(string title, string message, string positiveButton, string negativeButton) {
            Call("showAlertWithTitleMessageAndButtons", title, message, new string[] { positiveButton, negativeButton });
        }

        public override void showProgressDialog(string title, string message) {
            // Only the message is sent; the title has no slot in this call.
            Call("showBezelActivityViewWithLabel", message);
        }

        public override void hideProgressDialog() {
            Call("hideActivityView");
        }

        public override void promptForPhoto(float scaledToSize, PluginPhotoPromptType promptType, float jpegCompression, bool allowsEditing) {
            // Call picks the overload by runtime argument types, so the enum is cast to int to
            // match a method declared with an int there.
            Call("promptForPhoto", scaledToSize, (int)promptType, jpegCompression, allowsEditing);
        }

        public override void resizeImageAtPath(string path, float scale, float width, float height) {
            // Width and height are multiplied by scale before sending, so 200 by 100 at scale 0.5
            // sends 100 and 50.
            Call("resizeImageAtPath", path, width * scale, height * scale);
        }

        public override void setPasteboardString(string copiedMessage) {
            Call("setPasteboardString", copiedMessage);
        }

        public override void showEmailComposer(string toAddress, string subject, string text, bool isHTML) {
            Call("showMailComposer", toAddress, subject, text, isHTML);
        }

        public override bool isSMSComposerAvailable() {
            // A null from Call means the lookup or invocation failed, and it is reported as false.
            return Call("isSMSAvailable") as bool? ?? false;
        }
        #endregion
    }
}
