using LitJson;

/// <summary>
/// A store item; data is its JSON, whose "pcs" lists its pay channels.
/// </summary>
public class GoodsData
{
    public string productDefaultCurrency;
    public string productDefaultPrice;
    public JsonData data;

    public GoodsData(JsonData goods)
    {
        data = goods;
        productDefaultCurrency = goods["productDefaultCurrency"].ToString();
        productDefaultPrice = goods["productDefaultPrice"].ToString();
    }
}
