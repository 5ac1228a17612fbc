/*
 * Polls the device's network reachability every five seconds from a single instance that survives
 * scene loads. While offline, each poll shows a pop-up and disconnects the Photon peer. While
 * online, each poll hides the pop-up and raises HaveInternetConnection. Awake and the Instance
 * getter keep the one instance, and Start begins the polling loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Security;

namespace HOB.UI.Internet
{
    public class InternetCheckController : MonoBehaviour
    {
        [SerializeField]
        private GameObject PopUpInternet;

        /// <summary>
        /// Refreshed on every poll; it is true unless Unity reports NotReachable, so carrier and
        /// local-area reachability both count.
        /// </summary>
        public bool IsInternetReachable;


        /// <summary>
        /// Raised on every poll that finds the network reachable, not only when the state changes
        /// from offline.
        /// </summary>
        public event Action HaveInternetConnection;

        #region Instance

        private static InternetCheckController _instance;

        public static InternetCheckController Instance
        {
            get
            {
                if (_instance == null)
                {
                    // A lazy lookup picks up a controller already in the scene and marks it
                    // persistent before Awake may have run.
                    _instance = FindObjectOfType<InternetCheckController>();

                    if (_instance != null && _instance.gameObject != null)
                        DontDestroyOnLoad(_instance.gameObject);
                }

                return _instance;
            }
        }

        #endregion


        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
                DontDestroyOnLoad(this);
            }
            else if (this != _instance)
            {
                // A second controller that arrives with a later scene destroys its whole
                // GameObject, so the first instance stays in charge.
                Destroy(this.gameObject);
            }
        }

        void Start()
        {
            StartCoroutine(CheckConnection());
        }

        IEnumerator CheckConnection()
        {
            IsInternetReachable = !(Application.internetReachability == NetworkReachability.NotReachable);

            if (!IsInternetReachable)
            {

                var peer = SyroLio.Core.MonoSingleton<HOB.Net.HobApp>.Instance.Peer;
                // A peer that is already in the Disconnected state is left alone.
                if (peer.PeerState != ExitGames.Client.Photon.PeerStateValue.Disconnected)
                {
                    peer.Disconnect();
                }

                PopUpInternet.SetActive(true);              

            }
            else
            {
                PopUpInternet.SetActive(false);
                HaveInternetConnection.SafeInvoke();
            }

            yield return new WaitForSeconds(5f);
            // Each pass starts a fresh coroutine after the wait instead of looping, so the check
            // repeats about every five seconds for as long as this object lives.
            StartCoroutine(CheckConnection());
        }

    }
}
