/*
 * Shows or hides purchasable outfit skins by toggling pairs of scene objects. Applying a skin
 * activates its EnableObject and deactivates its DisableObject, and SetDefaultSkin does the
 * reverse. On enable, skins that are saved as worn or marked for preview are applied from
 * PlayerPrefs. After Start, any skin that a Purchaser reports as bought is applied as well.
 */
using UnityEngine;

[System.Serializable]
public class BundleSkin {
    public GameObject EnableObject;
    public GameObject DisableObject;
    public string Name = "Skin0MusicRedDress";
}

public class BundleSkins : MonoBehaviour {
    [SerializeField] private BundleSkin[] bundleSkins;
    private Purchaser purchaser;
    private SkinButtonsController skinButtonsController;

    private void Start() {
        skinButtonsController = FindObjectOfType<SkinButtonsController>();
        purchaser = FindObjectOfType<Purchaser>();
        // Subscribed in Start and removed in OnDestroy, so purchases are handled even while this
        // object is disabled.
        purchaser.OnPurchase += OnPurchase;
    }

    private void OnEnable() {
        foreach (BundleSkin bundleSkin in bundleSkins) {
            // Name is the key base. The key itself must exist and Name+"On" must equal 1 for a
            // saved skin; the Name+"Preview" key alone is also enough.
            bool skinSaved = PlayerPrefs.HasKey(bundleSkin.Name) && PlayerPrefs.GetInt(bundleSkin.Name + "On") == 1;
            bool skinPreviewOn = PlayerPrefs.HasKey(bundleSkin.Name + "Preview");

            if (skinSaved || skinPreviewOn) {
                ChangeSkin(bundleSkin.Name);
            }
        }
    }

    private void OnDestroy() {
        if (purchaser != null) {
            purchaser.OnPurchase -= OnPurchase;
        }
    }

    public void ChangeSkin(string _skinName) {

        // Every entry with a matching name switches, and an unknown name changes nothing.
        foreach (BundleSkin bundleSkin in bundleSkins) {
             if (_skinName == bundleSkin.Name) {
                bundleSkin.EnableObject.SetActive(true);
                bundleSkin.DisableObject.SetActive(false);
            }
        }
    }

    public void SetDefaultSkin(string _skinName) {
        foreach (BundleSkin bundleSkin in bundleSkins) {
            if (_skinName == bundleSkin.Name) {
                bundleSkin.EnableObject.SetActive(false);
                bundleSkin.DisableObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Product names that are not in bundleSkins are ignored.
    /// </summary>
    private void OnPurchase(string _skinName) {
        foreach (BundleSkin bundleSkin in bundleSkins) {
            if (_skinName == bundleSkin.Name) {
                ChangeSkin(_skinName);
            }
        }
    }
}
