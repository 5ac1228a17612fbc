/*
 * Runs one login attempt as a state command. The first argument picks the login type, and the
 * command finishes with true on success or false otherwise. Facebook login chains two asynchronous
 * steps, login and then user load, whose callbacks fill the shared AppModel person. Account login
 * fills that person at once from the supplied model, and Google finishes immediately with false.
 */
using System;
using System.Runtime.CompilerServices;
using HOB;
using SyroLio.Core;
using SyroLio.Net.Facebook;
using SyroLio.Net.Facebook.Commands;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Sources.HOB.UI.Login.Commands
{
    public class LoginCommand : StateCommand
    {
        private global::HOB.UI.Login.LoginType _loginType;
        private global::HOB.UI.Login.Models.AccountModel _account;
        
        /// <summary>
        /// Reset to false on each start and set only on the Account path, so callers can tell
        /// whether the credentials came from a supplied account model.
        /// </summary>
        public bool IsAlreadyConnected = false;
        
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // args[0] must be a LoginType, and the Account case also needs an AccountModel in
            // args[1]; either cast throws on a wrong type.
            _loginType = (global::HOB.UI.Login.LoginType) args[0];
            IsAlreadyConnected = false;

            switch (_loginType)
            {
                case global::HOB.UI.Login.LoginType.Facebook:

                    if (!FacebookController.HasPermissions(PublishPermissions.PublishActions))
                    {
                        // The Facebook request asks only for the public-profile read permission,
                        // and the responders below finish the command later.
                        MonoSingleton<FacebookController>.Instance
                            .Login(new LoginParams(ReadPermissions.PublicProfile))
                            .AddResponder(new Responder<FacebookLoginCommand>(OnFacebookLoggedIn,
                                OnFacebookLoggedInFault));
                    }
                    else
                    {
                        Debug.Log("no perrmissions");
                        FinishCommand(false);
                    }

                    break;

                case global::HOB.UI.Login.LoginType.Google:
                    FinishCommand(false);
                    break;
                
                case global::HOB.UI.Login.LoginType.Account:

                    _account = (global::HOB.UI.Login.Models.AccountModel) args[1];
                    IsAlreadyConnected = true;

                    // The display name is the part of the email before the first '@', so name@host
                    // gives name; an email with no '@' is used whole.
                    AppModel.CurrentModelInstance.Person.Name = _account.email.Split('@')[0];
                    AppModel.CurrentModelInstance.Person.PictureUrl = string.Empty;
                    AppModel.CurrentModelInstance.IsFacebookUser = false;
                    
                    // Email and password are stored only after passing through Encryptor.XOR, not
                    // as the raw strings from the account model.
                    AppModel.CurrentModelInstance.Person.Email = global::HOB.Security.Encryptor.XOR(_account.email);
                    AppModel.CurrentModelInstance.Person.Password = global::HOB.Security.Encryptor.XOR(_account.password);
                    
                    Debug.Log(AppModel.CurrentModelInstance.Person.Name);
                    FinishCommand(true);
                    break;
            }
        }


        private void OnFacebookLoggedIn(FacebookLoginCommand command)
        {            
            // The login command's result is passed on to load the user's profile, and OnLoadUser
            // then finishes the command.
            MonoSingleton<FacebookController>.Instance
                .LoadUser(new FacebookLoadUserCommandParams(command.CommandResult, 100))
                .AddResponder(new Responder<FacebookLoadUserCommand>(OnLoadUser));
        }

        private void OnLoadUser(FacebookLoadUserCommand command)
        {
            // Copies the loaded Facebook profile into the shared person model and marks the user
            // as a Facebook user. It sets the email and password to the fixed value "a" before
            // finishing with true.
            AppModel.CurrentModelInstance.Person.Name = command.CommandResult.UserName;
            AppModel.CurrentModelInstance.Person.Id = command.CommandResult.FacebookID;
            AppModel.CurrentModelInstance.Person.PictureUrl = command.CommandResult.FacebookPictureUrl;
            AppModel.CurrentModelInstance.IsFacebookUser = true;
            AppModel.CurrentModelInstance.Person.Password = "a";
            AppModel.CurrentModelInstance.Person.Email = "a";
            FinishCommand(true);
        }

        private void OnFacebookLoggedInFault(FacebookLoginCommand obj)
        {
            Debug.Log("error");
            FinishCommand(false);
        }
        
        
        /// <summary>
        /// Copies the local social user's name and id into the person model only when sign-in
        /// succeeded, then finishes with the result unchanged.
        /// </summary>
        private void OnGoogleLoggedIn(bool result)
        {
            if (result)
            {
                AppModel.CurrentModelInstance.Person.Name = Social.localUser.userName;
                AppModel.CurrentModelInstance.Person.Id = Social.localUser.id;
                AppModel.CurrentModelInstance.Person.PictureUrl = string.Empty;
                AppModel.CurrentModelInstance.IsFacebookUser = false;
            }
            
            FinishCommand(result);
        }
    }
}
