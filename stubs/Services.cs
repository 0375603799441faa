// Stand-ins for the billing and ad services. There is no store and no ad network here: nothing is
// ever bought (the player stays unpaid) and no ad is shown; ads count as initialised only when a
// test sets them so.
public class PurchaseManager
{
    public static PurchaseManager Instance { get; } = new PurchaseManager();

    public void BuyProductID(string productId) { }

    public string getProductName(string productId) { return productId; }

    public string getProductCost(string productId) { return ""; }
}

public static class AdManager
{
    public static bool initialised;

    public static void ShowAd() { }
}
