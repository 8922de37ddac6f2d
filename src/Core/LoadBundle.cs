using System.Collections;
using UnityEngine;

namespace Core {
    public enum PrefabType { Graphics, Weather }

    // Downloads the girl's asset bundles from the bundle server and makes their prefabs and voice clips; it lives on
    // the GameController object, so a loaded bundle serves every scene.
    public class LoadBundle : MonoBehaviour {
        [SerializeField] private string url = "http://203.0.113.18/bundles/v1.70/";
        [SerializeField] private int version = 25;
        [SerializeField] private Transform graphicsParent;
        [SerializeField] private Transform weatherParent;

        private AssetBundle bundle;
        private AssetBundle actionsBundle;

        // Loads the room's bundle, then shows the room.
        public void PressSelectRoom(string bundleName) {
            StartCoroutine(Download(bundleName, false));
        }

        // Loads the room's bundle for the tutorial, then goes on with it.
        public void ShowWindow(string bundleName) {
            StartCoroutine(Download(bundleName, true));
        }

        private IEnumerator Download(string bundleName, bool tutorial) {
            string girlName = FindObjectOfType<GameController>().GirlName;
            // her action phrases, once for each girl
            if (actionsBundle == null || actionsBundle.name != girlName + "actions") {
                if (actionsBundle != null) {
                    actionsBundle.Unload(false);
                }
                WWW actions = WWW.LoadFromCacheOrDownload(url + girlName + "actions", version);
                yield return actions;
                actionsBundle = actions.assetBundle;
            }
            WWW www = WWW.LoadFromCacheOrDownload(url + girlName + bundleName, version);
            yield return www;
            if (!string.IsNullOrEmpty(www.error)) {
                Debug.LogError("Bundle " + bundleName + ": " + www.error);
                yield break;
            }
            if (bundle != null) {
                bundle.Unload(false);
            }
            bundle = www.assetBundle;

            if (tutorial) {
                Tutorial tutorialObject = FindObjectOfType<Tutorial>();
                if (tutorialObject != null) {
                    tutorialObject.StartTutorial();
                }
            } else {
                Room room = FindObjectOfType<Room>();
                if (room != null) {
                    room.ShowRoom();
                }
            }
        }

        public GameObject CreateFromPrefab(string path, PrefabType type) {
            if (bundle == null) {
                return null;
            }
            GameObject created = Instantiate(bundle.LoadAsset<GameObject>(path), type == PrefabType.Weather ? weatherParent : graphicsParent);
            created.AddComponent<BundlePrefab>();
            return created;
        }

        public AudioClip GetGirlsPhrase(string path, bool isAction) {
            AssetBundle source = isAction ? actionsBundle : bundle;
            return source == null ? null : source.LoadAsset<AudioClip>(path);
        }
    }
}
