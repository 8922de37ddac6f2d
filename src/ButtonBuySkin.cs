/*
 * Skin purchase button whose Price setter also updates its label. A press opens the buy-skin
 * window only when the Purchaser's gold covers the discounted price; otherwise it shows the
 * no-money window.
 */
using UnityEngine;
using UnityEngine.UI;
using GameVanilla.Game.Common;

using GameVanilla.Game.UI;

public class ButtonBuySkin : MonoBehaviour
{
    [SerializeField] private GameObject windowBuySkin;    
    [SerializeField] private Text priceIndicator;
    private int price;

    public int Price
    {
        get { return price; }
        // ButtonSkin sets this when a skin it does not own is previewed.
        set { price = value; priceIndicator.text = price.ToString(); }
    }

    public void OnPress()
    {
        Purchaser purchaser = FindObjectOfType<Purchaser>();
        if (purchaser.Gold >= purchaser.Discounted(Price))
            windowBuySkin.SetActive(true);
        else
            purchaser.ShowWindowNoMoney();                              
    }
}
