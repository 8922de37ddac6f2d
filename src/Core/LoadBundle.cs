using System.Collections;
using UnityEngine;

namespace Core {
    public enum PrefabType { Graphics, Weather }

    // Downloads the girl's asset bundles from the bundle server and makes their prefabs and voice clips.
    public class LoadBundle : MonoBehaviour {
        [SerializeField] private string url = "http://203.0.113.18/bundles/v1.70/";
        [SerializeField] private int version = 25;
        [SerializeField] private Transform graphicsParent;
        [SerializeField] private Transform weatherParent;

        private AssetBundle bundle;
        private AssetBundle actionsBundle;

        private IEnumerator Start() {
            WWW www = WWW.LoadFromCacheOrDownload(url + FindObjectOfType<GameController>().GirlName + "actions", version);
            yield return www;
            actionsBundle = www.assetBundle;
        }

        // Loads the room's bundle, then shows the room.
        public void PressSelectRoom(string bundleName) {
            StartCoroutine(Download(bundleName, false));
        }

        // Loads the room's bundle for the tutorial, then goes on with it.
        public void ShowWindow(string bundleName) {
            StartCoroutine(Download(bundleName, true));
        }

        private IEnumerator Download(string bundleName, bool tutorial) {
            WWW www = WWW.LoadFromCacheOrDownload(url + FindObjectOfType<GameController>().GirlName + bundleName, version);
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
