// Stand-in for the billing service, which is not rebuilt: it charges nothing and never marks the
// pass bought, so every payment stays unpaid.
using System.Threading.Tasks;

public class PayResponse
{
    public bool isAlipay;
}

public class StoreController
{
    public Task<PayResponse> PayByPassportForGift(string payChannel, GoodsData goods)
    {
        return Task.FromResult(new PayResponse { isAlipay = payChannel == "Alipay" });
    }
}
