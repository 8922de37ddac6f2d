/*
 * Outfit button in the skin list. A PlayerPrefs key named skinName marks ownership, and skinName +
 * "On" marks the skin as equipped. The frame highlights the default button when nothing is
 * equipped, and an owned skin's button when it is on; the other frames are set the opposite way.
 * Pressing an owned skin equips it, or unequips it on the default button, and informs BundleSkins
 * if one exists. Pressing an unowned skin starts a preview and shows the buy button with its
 * price.
 */
using GameVanilla.Game.UI;
using UnityEngine;
using Core;

public class ButtonSkin : MonoBehaviour
{    
    [SerializeField] private SkinButtonsController skinButtonsController;
    [SerializeField] private GameObject frame;
    [SerializeField] private GameObject [] framesOthers;
    [SerializeField] private bool defaultSkin = true;
    [SerializeField] private string previewPath = "1/Music/happy3";
    [SerializeField] private string skinName = "skin1musicreddress";
    [SerializeField] private int price = 100;    

    private void OnEnable()
    {
        SetRamka();
    }

    public void SetRamka()
    {        
        bool haskey = PlayerPrefs.HasKey(skinName);
        // isOn needs both the ownership key and an On flag equal to 1.
        bool isOn = haskey && PlayerPrefs.GetInt(skinName + "On") == 1;
        if (defaultSkin)
        {
            frame.SetActive(!isOn);
            foreach (var item in framesOthers)
            {
                item.SetActive(isOn);
            }
        }
        else
        {
            frame.SetActive(isOn);
            foreach (var item in framesOthers)
            {
                item.SetActive(!isOn);
            }
        }
    }

    public void OnPress()
    {        
        if (PlayerPrefs.HasKey(skinName))
        {
            BundleSkins bundleSkins = FindObjectOfType<BundleSkins>();            
            if (defaultSkin)
            {                
                PlayerPrefs.SetInt(skinName + "On", 0);
                if (bundleSkins != null)
                    bundleSkins.SetDefaultSkin(skinName);
            }
            else
            {
                PlayerPrefs.SetInt(skinName + "On", 1);
                if(bundleSkins != null)
                    bundleSkins.ChangeSkin(skinName);
            }
        }            
        else if(!defaultSkin)
        {
            skinButtonsController.SkinName = skinName;
            skinButtonsController.Price = price;
            // Marks the skin as previewed and hands its name and price to the controller, so the
            // buy flow knows which skin is on show.
            PlayerPrefs.SetInt(skinName + "Preview", 1);
            Room room = FindObjectOfType<Room>();
            room.PreviewSkinName = skinName;
            room.PressShowPreview(previewPath);
            skinButtonsController.ButtonBuySkin.gameObject.SetActive(true);
            skinButtonsController.ButtonBuySkin.Price = price;
        }

        // The frames refresh after every press so the highlight matches the new PlayerPrefs state.
        SetRamka();
    }
}
