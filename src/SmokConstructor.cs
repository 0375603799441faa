using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wear screen. Wear tried on goes into a cart, which is bought as a whole.
/// </summary>
public class SmokConstructor : MonoBehaviour
{
    public static SmokConstructor Instance;

    [SerializeField]
    private int[] wearPrices;                     //indexed by wear ID
    private List<int> cart = new List<int>();

    public bool CartIsEmpty
    {
        get { return cart.Count == 0; }
    }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Only wear the player does not own yet goes into the cart.
    /// </summary>
    public void PressedWear(int id)
    {
        if (!PlayerController.Instance.localPlayer.wear.Contains(id) && !cart.Contains(id))
            cart.Add(id);
    }

    private int CartPrice()
    {
        int price = 0;
        foreach (int id in cart)
            price += wearPrices[id];
        return price;
    }

    public void PressedBuy()
    {
        MainMenuController.Instance.CallConfirmationWindow().WearPurchaiseInit(CartPrice(), this);
    }

    public void PlayerBoughtWear()
    {
        PlayerController.Instance.ReturnBalanceChange(-CartPrice());
        PlayerController.Instance.localPlayer.wear.AddRange(cart);
        DailyTask.Instance.TaskActionDone(TaskAction.BuyClothes, 0, cart.Count);
        cart.Clear();
    }

    public void discardCartWear()
    {
        cart.Clear();
    }
}
