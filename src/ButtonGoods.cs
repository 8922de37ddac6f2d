/*
 * Shop item button with a two-tap flow. The first tap broadcasts its id through the Purchaser so
 * other items deselect, and it selects itself if gold covers the discounted price. A second tap on
 * the selected item tries to buy. Wishes and gift boxes fly an icon toward finishPosition and
 * apply the reward a second later. Coin and diamond packs go to the Purchaser method matching the
 * id.
 */
using UnityEngine;
using UnityEngine.UI;
using GameVanilla.Game.Common;
using Core;

using GameVanilla.Game.UI;

public class ButtonGoods : MonoBehaviour {
    [SerializeField] private Purchaser purchaser;
    [SerializeField] private int id = 123;
    [SerializeField] private int price = 10;
    [SerializeField] private int count = 10;
    [SerializeField] private GameObject iconPrefab;
    [SerializeField] private GameObject icon;
    [SerializeField] private Transform finishPosition;
    [SerializeField] private GameObject selected;
    [SerializeField] private IconMoverType type;
    [SerializeField] private WishIndicator wishIndicator;
    [SerializeField] private EveryDayBonus everyDayBonus;

    private void Start()
    {
        // Subscribing here and removing in OnDestroy keeps the Purchaser from calling back into a
        // destroyed button.
        purchaser.OnSelectGoods += OnSelectGoods;
    }

    private void OnDestroy()
    {
        purchaser.OnSelectGoods -= OnSelectGoods;
    }

    public void OnPress()
    {        
        if(selected.activeSelf)
            TryBuy();        
        else
            TrySelect();
    }

    private void TrySelect()
    {
        purchaser.SelectGoods(id);
        // The required gold is the price less the Purchaser's Discount percentage.
        if (purchaser.Gold >= purchaser.Discounted(price))
        {
            selected.SetActive(true);
            GetComponent<Animator>().SetTrigger("Select");
        }
        else
            purchaser.ShowWindowNoMoney();
    }

    private void ResetSelect()
    {
        selected.SetActive(false);
        GetComponent<Animator>().SetTrigger("Normal");     
    }

    private void TryBuy()
    {
        if (type == IconMoverType.Wishes)
        {
            int cost = purchaser.Discounted(price);
            if (purchaser.Gold >= cost)
            {
                // Only wishes deduct gold in this class, and they do it before the icon animation
                // starts.
                purchaser.Gold -= cost;
                Buy();
            }
        }

        if (type == IconMoverType.Gacha)
        {
            // Ids 41 and 42 check gold and id 43 checks diamonds; any other Gacha id does nothing.
            if (id == 41 || id == 42)
            {
                if (purchaser.Gold >= purchaser.Discounted(price))
                    Buy();
            }

            if (id == 43)
            {
                if (purchaser.Diamond >= price)
                    Buy();
            }
        }

        if (type == IconMoverType.Coins)
        {
            if (id == 51) purchaser.Buy500();
            if (id == 52) purchaser.Buy1000();
            if (id == 53) purchaser.Buy2500();
            if (id == 54) purchaser.Buy5000();
            if (id == 55) purchaser.Buy10000();
            if (id == 56) purchaser.Buy20000();
            if (id == 57) purchaser.Buy30000();
            if (id == 58) purchaser.Buy50000();
        }

        if (type == IconMoverType.Diamonds)
        {
            if (id == 61) purchaser.BuyDiamond1();
            if (id == 62) purchaser.BuyDiamond5();
            if (id == 63) purchaser.BuyDiamond10();
            if (id == 64) purchaser.BuyDiamond25();
            if (id == 65) purchaser.BuyDiamond50();
            if (id == 66) purchaser.BuyDiamond100();
        }

        // This runs after every branch, even when a check fails, so the item always ends up
        // unselected.
        ResetSelect();
    }

    private void Buy()
    {
        // The reward lands after one second, about when the flying icon's MoveToPoint path ends.
        Invoke("ShowResult", 1f);
        icon.SetActive(false);
        CreateMovingIcon();
    }

    private void ShowResult()
    {
        if (type == IconMoverType.Wishes)
            wishIndicator.Buy(count);

        if (type == IconMoverType.Gacha)
        {
            if (id == 41) everyDayBonus.BuyRegular();
            if (id == 42) everyDayBonus.BuyVip();
            if (id == 43) everyDayBonus.BuyPremium();
        }

        icon.SetActive(true);                      
    }

    private void CreateMovingIcon()
    {
        GameObject movingIcon = Instantiate(iconPrefab, transform.position, Quaternion.identity);
        MoveToPoint moveToPoint = movingIcon.AddComponent<MoveToPoint>();
        moveToPoint.StartPosition = transform.position;
        moveToPoint.FinishPosition = finishPosition.position;
        movingIcon.transform.SetParent(transform);
    }

    private void OnSelectGoods(int _value)
    {
        // Any other item's selection resets this one, so at most one item stays selected.
        if (_value != id)
            ResetSelect();
    }
}
