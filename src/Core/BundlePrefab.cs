/*
 * On start, reassigns every material on this object's renderers, inactive children included, to
 * the shader that Shader.Find returns for its current shader name. When no renderer is found, it
 * only logs a warning with the selected room and object name.
 */
using UnityEngine;

namespace Core {
    public class BundlePrefab : MonoBehaviour {

        // Use this for initialization
        void Start() {
            Renderer[] prefabRnderers = new Renderer[0];
            prefabRnderers = GetComponentsInChildren<Renderer>(true);
            if (prefabRnderers != null && prefabRnderers.Length > 0) {
                foreach (Renderer rend in prefabRnderers) {
                    // These are the shared material assets, so the change reaches every renderer
                    // that uses them.
                    Material[] mats = rend.sharedMaterials;
                    // Names are gathered in a first pass and applied in a second. Null material
                    // slots are skipped both times.
                    string[] shNames = new string[mats.Length];
                    for (int i = 0; i < mats.Length; i++) {
                        if (mats[i] != null) {
                        shNames[i] = mats[i].shader.name;
                        }
                    }
                    for (int i = 0; i < mats.Length; i++) {
                        if (mats[i] != null) {
                        mats[i].shader = Shader.Find(shNames[i]);
                        }
                    }
                }
            } else {
                if (prefabRnderers == null)
                    Debug.LogWarning("Error: prefabRnderers == null " + PlayerPrefs.GetString("SelectedRoom") + "/" + this.gameObject.name);
                if (prefabRnderers != null && prefabRnderers.Length == 0)
                    Debug.LogWarning("Error: prefabRnderers.Length == 0" + PlayerPrefs.GetString("SelectedRoom") + "/" + this.gameObject.name);
            }
        }
    }
}
