// Stand-in of the Prime31 Google Cloud Messaging plug-in: register answers with a new token after a
// network round trip (half a second).
using System;
using UnityEngine;

namespace Prime31
{
    public static class GoogleCloudMessaging
    {
        public static void register(string gcmSenderId)
        {
            var token = Guid.NewGuid().ToString();
            Debug.Log("GoogleCloudMessaging.register " + gcmSenderId);
            PluginCallback.After(0.5f, () => GoogleCloudMessagingManager.RaiseRegistrationSucceeded(token));
        }
    }

    public static class GoogleCloudMessagingManager
    {
        public static event Action<string> registrationSucceededEvent;

        internal static void RaiseRegistrationSucceeded(string token)
        {
            registrationSucceededEvent?.Invoke(token);
        }
    }
}
