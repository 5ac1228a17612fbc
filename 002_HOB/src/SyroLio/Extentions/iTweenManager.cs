/*
 * Singleton that tracks tweens started through the token-returning extensions and settles their
 * AsyncTokens. Tweens are keyed by an increasing int id. iTween calls OnUpdateTk2dAlpha and
 * OnCompleteITween on this object by name, and completion fires the token and drops both map
 * entries. On the scheduled update requested in OnStart, ids with no matching running tween are
 * faulted and dropped.
 */
using SyroLio.Core;
using SyroLio.Utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SyroLio.Extentions {
    public sealed class iTweenManager : MonoSingleton<iTweenManager> {
        protected override void OnStart() {
            base.OnStart();
            ScheduleUpdate(1f, true);
        }

        public AsyncToken<GameObject> RegisterTween(out int id, GameObject go) {
            // Post-increment hands out 0, 1, 2 and so on, so ids are not reused while this
            // instance lives.
            id = _id++;
            var result = new AsyncToken<GameObject>(go);
            _resultsMap.Add(id, result);
            _gameObjectsMap.Add(id, go);
            return result;
        }

        private void OnUpdateTk2dAlpha(Vector2 value) {
            if (_gameObjectsMap.ContainsKey((int)value.y)) {
                GameObjectUtils.SetAlpha(_gameObjectsMap[(int)value.y], value.x);
            }
        }

        /// <summary>
        /// Ids already faulted by the scheduled check are no longer in the map and are ignored
        /// here, so neither path settles a token twice.
        /// </summary>
        private void OnCompleteITween(int id) {
            if (_resultsMap.ContainsKey(id)) {
                _resultsMap[id].FireResponse();
                _resultsMap.Remove(id);
                _gameObjectsMap.Remove(id);
            }
        }

        protected override void OnScheduledUpdate() {
            base.OnScheduledUpdate();

            // Every registered id that does not match a live iTween tween is faulted and removed
            // from both maps.
            var gameObjectsReadyMap = new HashSet<int>(_resultsMap.Keys);
            // Ids are compared as strings because the extensions store them in iTween's "id" field
            // through ToString.
            var tweenIds = new HashSet<string>(iTween.tweens.Select(temp => temp["id"]).Cast<string>());
            gameObjectsReadyMap.RemoveWhere(temp => tweenIds.Contains(temp.ToString()));
            foreach (var temp in gameObjectsReadyMap) {
                if (_resultsMap.ContainsKey(temp)) {
                    _resultsMap[temp].FireFault();
                    _resultsMap.Remove(temp);
                    _gameObjectsMap.Remove(temp);
                }
            }
        }
       
        private iTweenManager() {
            _id = 0;
            _resultsMap = new Dictionary<int, AsyncToken<GameObject>>();
            _gameObjectsMap = new Dictionary<int, GameObject>();
        }

        private int _id;
        private readonly Dictionary<int, AsyncToken<GameObject>> _resultsMap;
        private readonly Dictionary<int, GameObject> _gameObjectsMap;
    }
}
