using HOB.Net.Commands;
using System;
using SyroLio.Core;
using UnityEngine;
using HOB;
using Prime31;

namespace PokerKO.Net.RemotePushNotifications.Commands
{
    public class RegisterForPushNotificationsAndroidCommand : StateCommand
    {
        const int kTimeOutSeconds = 5;
        const string GoogleProjectNumberId = "GCM_SENDER_ID_PLACEHOLDER";


        public RegisterForPushNotificationsAndroidCommand()
        { }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            GoogleCloudMessagingManager.registrationSucceededEvent += OnPushTokenReceived;

            GoogleCloudMessaging.register(GoogleProjectNumberId);

            ScheduleUpdate(kTimeOutSeconds, false);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            GoogleCloudMessagingManager.registrationSucceededEvent -= OnPushTokenReceived;

            Debug.Log("NotificationServices.deviceToken timed out");
            FinishCommand(false);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            GoogleCloudMessagingManager.registrationSucceededEvent -= OnPushTokenReceived;

            UnscheduleUpdate();
        }

        void OnPushTokenReceived(string token)
        {
            GoogleCloudMessagingManager.registrationSucceededEvent -= OnPushTokenReceived;

            HOB.AppModel.CurrentModelInstance.DeviceToken = token;
            HOB.AppModel.CurrentModelInstance.Save();
            Debug.Log(String.Format("NotificationServices.deviceToken received, token ={0}", HOB.AppModel.CurrentModelInstance.DeviceToken));

            UnscheduleUpdate();
            FinishCommand(true);
        }
    }

    public class RegisterForPushNotificationsCommand : StateCommand
    {
        public RegisterForPushNotificationsCommand()
        { }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
#if UNITY_ANDROID
            MonoCommand.Execute<RegisterForPushNotificationsAndroidCommand>();
#endif
            // Answers at once: the token saves the whole model when it comes, so the splash must
            // have loaded the saved player by then.
            FinishCommand(true);
        }

        void OnLoad(StateCommand obj)
        {
            FinishCommand(true);
        }

        void OnError(StateCommand obj)
        {
            FinishCommand(false);
        }

    }
}
