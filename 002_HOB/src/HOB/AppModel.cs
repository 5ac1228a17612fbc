/*
 * Holds the player's saved state: account, profile, language and flags, serialized as JSON to
 * FILE_NAME. CurrentModelInstance returns the instance held by AppController. LogOut clears the
 * account fields, logs out of Facebook and saves.
 */
namespace HOB
{
    using Domain;
    using HOB.Configs;
    using SyroLio.Core;
    using SyroLio.Data;
    using SyroLio.Data.Serialization;

    public class AppModel : StreamingConfig<AppModel, JSonSerializationPolicy>
    {
        public const string FILE_NAME = "model";

        public AppModel()
            : base(FILE_NAME)
        {
            Person = new Domain.Person();
            PersonProfile = new Domain.PersonProfile();
        }

        public Person Person;
        public PersonProfile PersonProfile;
        public bool IsFacebookUser;
        public string DeviceToken;
        public Domain.LanguageCode Gamelanguage;
        public bool NeedShowPromotion;
        public GameChallenge LastErrorChallenge;
        public int ServerVersion = 4;

        public static AppModel CurrentModelInstance
        {
            get
            {
                return MonoSingleton<AppController>.Instance.Model;
            }
        }

        public bool IsPlayerLoggedIn
        {
            get
            {
                // Logged in requires a non-empty Id plus either the Facebook flag or both Password
                // and Email. Only a null Password or Email fails this check, so empty strings
                // still pass.
                return Person != null && !string.IsNullOrEmpty(Person.Id) && (IsFacebookUser || (Person.Password != null && Person.Email != null));
            }
        }

        public string ActivePlayerId
        {
            get
            {
                // Turns a null Id into string.Empty, so callers never receive null.
                return string.IsNullOrEmpty(Person.Id) ? string.Empty : Person.Id;
            }
        }

        public void LogOut()
        {
            // Once Id is empty, IsPlayerLoggedIn returns false. IsFacebookUser is left unchanged.
            Person.Id = string.Empty;
            Person.PictureUrl = string.Empty;
            Person.Name = "Player";
            Person.Password = null;
            Person.Email = null;
            Facebook.Unity.FB.LogOut();
            Save();
        }


        public void Save()
        {
            Save(StorageType.Documents, FILE_NAME);
        }
    }
}
