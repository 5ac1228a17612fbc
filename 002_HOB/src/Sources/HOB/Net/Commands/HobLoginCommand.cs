using ExitGames.Client.Photon;

using SyroLio.Core;

using HOB;
using HOB.Domain;
using HOB.Net.Commands;
using HOB.Net.Messages;
using HOB.Net.Messages.Login;
using HOB.Net.States;
using HOB.Security;
using UnityEngine;

namespace Sources.HOB.Net.Commands
{
    public class HobLoginCommand : HobState
    {
        public HobLoginCommand ()
        {
        }

        protected override void OnStart (object[] args)
        {
            base.OnStart (args);

           

            Debug.Log("Token to send " +AppModel.CurrentModelInstance.DeviceToken);


            LoginMessage loginMessage = new LoginMessage() 
            {
                PlayerId = MonoSingleton<AppController>.Instance.Model.Person.Id,
                PictureUrl = MonoSingleton<AppController>.Instance.Model.Person.PictureUrl,
                UserName = MonoSingleton<AppController>.Instance.Model.Person.Name,
                ConfigVersion = MonoSingleton<AppController>.Instance.Model.ServerVersion,
                DevicePlatform = 
#if UNITY_ANDROID
                DevicePlatform.Android,
#else
                DevicePlatform.iOS,
#endif
                DeviceToken = AppModel.CurrentModelInstance.DeviceToken

            };

            if (MonoSingleton<AppController>.Instance.Model.IsFacebookUser)
            {
                loginMessage.PlayerFacebookId = MonoSingleton<AppController>.Instance.Model.Person.Id;
                loginMessage.Password = string.Empty;
                loginMessage.Email = string.Empty;
            }
            else
            {
                loginMessage.Password = Encryptor.XOR (AppModel.CurrentModelInstance.Person.Password);
                loginMessage.Email = Encryptor.XOR (AppModel.CurrentModelInstance.Person.Email);
            }

            App.Login(loginMessage).
                AddResponder(new Responder<HobRemoteCommand>(OnLogin, OnLoginError));
            
        }

        private void OnLoginError(HobRemoteCommand command)
        {
            var message = (FaultMessage)command.ResponseMessage;
            if (message != null)
            {
                Debug.Log(message.Code);
            }

            Debug.Log("error login ");
            FinishCommand (false);
        }

        private void OnLogin (HobRemoteCommand command)
        {
            
            var message = (LoginResponseMessage)command.ResponseMessage;
            if (message.IsNew)
            {
                AppModel.CurrentModelInstance.Person.Avatar = message.Person.Avatar;
                AppModel.CurrentModelInstance.Person.Name = message.Person.Name;
                AppModel.CurrentModelInstance.Person.PictureUrl = message.Person.PictureUrl;
                AppModel.CurrentModelInstance.Person.Id = message.Person.Id;
                AppModel.CurrentModelInstance.PersonProfile = message.Profile;
                AppModel.CurrentModelInstance.Person.IsShowImage = message.Person.IsShowImage;
                AppModel.CurrentModelInstance.Person.IsShowName = message.Person.IsShowName;
                AppModel.CurrentModelInstance.PersonProfile = message.Profile;

                AppModel.CurrentModelInstance.Save();
            }
      

            FinishCommand (true);
        }
    }
}
