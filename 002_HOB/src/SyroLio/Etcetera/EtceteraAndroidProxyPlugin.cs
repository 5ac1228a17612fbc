/*
 * Platform proxy that names the plugin and manager types for the base class to find by reflection.
 * It maps each call of the common API onto this plugin's method or event names. Event handlers are
 * forwarded by name to the manager's add and remove accessors. Parameters that have no counterpart
 * in this plugin are dropped.
 */
using UnityEngine;
using System;

namespace SyroLio.Etcetera {
    sealed class EtceteraAndroidProxyPlugin : EtceteraSystemProxyPlugin {

        public EtceteraAndroidProxyPlugin()
            : base("Prime31.EtceteraAndroid", "Prime31.EtceteraAndroidManager") {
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

        /// <summary>
        /// The handler is attached to both the photo and the album chooser events, so a cancel from
        /// either source reaches it. Removal detaches it from both in the same way.
        /// </summary>
        public override event Action imagePickerCancelledEvent {
            add {
                AddMethod("photoChooserCancelledEvent", value);
                AddMethod("albumChooserCancelledEvent", value);
            }
            remove {
                RemoveMethod("photoChooserCancelledEvent", value);
                RemoveMethod("albumChooserCancelledEvent", value);
            }
        }

        public override event Action<string> imagePickerChoseImageEvent {
            add {
                AddMethod("photoChooserSucceededEvent", value);
                AddMethod("albumChooserSucceededEvent", value);
            }
            remove {
                RemoveMethod("photoChooserSucceededEvent", value);
                RemoveMethod("albumChooserSucceededEvent", value);
            }
        }

        public override void showAlert(string title, string message, string positiveButton) {
            Call("showAlert", title, message, positiveButton);
        }

        public override void showAlert(string title, string message, string positiveButton, string negativeButton) {
            Call("showAlert", title, message, positiveButton, negativeButton);
        }

        public override void showProgressDialog(string title, string message) {
            Call("showProgressDialog", title, message);
        }

        public override void hideProgressDialog() {
            Call("hideProgressDialog");
        }

        /// <summary>
        /// Only the prompt type is used, to choose between the album and camera calls. Size,
        /// compression and editing flags are not forwarded, and each call gets a fixed string as
        /// its only argument.
        /// </summary>
        public override void promptForPhoto(float scaledToSize, PluginPhotoPromptType promptType, float jpegCompression, bool allowsEditing) {
            if (promptType == PluginPhotoPromptType.Album) {
                Call("promptForPictureFromAlbum", "Image");
            } else {
                Call("promptToTakePhoto", "Photo");
            }
        }

        /// <summary>
        /// Width and height are not forwarded; only the path and the scale factor reach the plugin.
        /// </summary>
        public override void resizeImageAtPath(string path, float scale, float width, float height) {
            Call("scaleImageAtPath", path, scale);
        }

        public override void setPasteboardString(string copiedMessage) {
        }

        public override void showEmailComposer(string toAddress, string subject, string text, bool isHTML) {
            Call("showEmailComposer", toAddress, subject, text, isHTML);
        }

        public override bool isSMSComposerAvailable() {
            // Call returns null when the types were never found or the invocation failed. The
            // as-cast then gives null and the method reports false.
            return Call("isSMSComposerAvailable") as bool? ?? false;
        }
        #endregion
    }
}
