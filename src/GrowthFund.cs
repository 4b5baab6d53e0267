/*
 * Window for a level-based fund with a free normal reward track and a purchasable senior track.
 * RefreshPage loads the fund data from the server into the static GrowthFundData, which the static
 * getters and each GrowthFundAward row read. It then updates the receive button, the scrolling
 * award list, the preview rewards, the buy button state and the price. RefreshReceiveBtn has to
 * run before RefreshAwardList because it sets jumpIndex, the row the list scrolls to. Buying goes
 * through the store controller and then reloads the page, and the receive button claims all
 * reachable rewards at once.
 */
using UnityEngine;
using LitJson;
using System;
using System.Threading.Tasks;

public class GrowthFund : UIWindow 
{
    public ListCycle m_cycle;
    public CommonReward[] RewardList;
    public UILabel price;
    public UIButton btn_buy;
    public UILabel text_buy;
    public GameObject obj_buyBtn1;
    public GameObject obj_buyBtn2;
    public UIButton btn_receive;
    public UILabel text_receive;
    
    private bool isBuyInterval;
    private int jumpIndex;

    /// <summary>
    /// Static so award rows can read the latest response; the getters below need it loaded first.
    /// </summary>
    public static JsonData GrowthFundData;

    public static GoodsData GrowthFundGift;

    protected override async void OnLoad(UISystem.Navigation op)
    {
        op.transparent = true;
        await RefreshPage();
    }

    public async Task RefreshPage()
    {
        // Wraps the callback-based request so callers can await it; the result is set whether or
        // not the request succeeded.
        TaskCompletionSource<bool> tc = new TaskCompletionSource<bool>();
        GameServer.Instance.Request("activityNewLevelAward.php?do=Default", null, (res) =>
        {
            if (res.Success)
            {
                GrowthFundData = res.Data;
                GrowthFundGift = new GoodsData(res.Data["Goods"]);

                RefreshReceiveBtn();

                RefreshAwardList();

                // Assumes RewardList has a slot for every entry in the Show array.
                for (int i = 0; i < getShowAward().Count; i++)
                {
                    RewardList[i].Init(getShowAward()[i], true);
                }

                if (getSeniorAwardStatus())
                {
                    text_buy.text = LanguageSystem.Instance.IDTable.GetUIString("BattlePass_haveBought");
                    obj_buyBtn1.SetActive(false);
                    obj_buyBtn2.SetActive(true);
                }
                else
                {
                    text_buy.text = LanguageSystem.Instance.IDTable.GetUIString("arcade_buy");
                    obj_buyBtn1.SetActive(true);
                    obj_buyBtn2.SetActive(false);
                }

                // Only CNY and USD get a symbol; any other currency leaves the price label
                // unchanged.
                if (GrowthFundGift.productDefaultCurrency.ToUpper() == "CNY")
                {
                    price.text = "￥" + GrowthFundGift.productDefaultPrice;
                }
                else if (GrowthFundGift.productDefaultCurrency.ToUpper() == "USD")
                {
                    price.text = "$" + GrowthFundGift.productDefaultPrice;
                }
            }
            tc.SetResult(true);
        });
        await tc.Task;
    }

    public void RefreshReceiveBtn()
    {
        if (CheckReceiveState())
        {
            btn_receive.isEnabled = true;
        }
        else
        {
            btn_receive.isEnabled = false;
        }
    }

    /// <summary>
    /// Reads the senior array at the same index as the normal one, so it must be at least as long.
    /// Example: levels 1, 5, 10 with user level 6, row 0 claimed and row 1 not gives jumpIndex 1
    /// and true. A reached senior row not yet claimed also returns true.
    /// </summary>
    public bool CheckReceiveState()
    {
        for (int i = 0; i < getNormalAward().Count; i++)
        {
            if (int.Parse(getNormalAward()[i]["Level"].ToString()) <= UserData.Instance.Info.Level)
            {
                jumpIndex = i;

                if (getNormalAward()[i]["Get"].ToString() != "1")
                {
                    return true;
                }
            }

            if ((int.Parse(getSeniorAward()[i]["Level"].ToString()) <= UserData.Instance.Info.Level)
                && getSeniorAward()[i]["Get"].ToString() != "1")
            {
                return true;
            }
        }
        return false;
    }

    #region 列表刷新

    /// <summary>
    /// The list is built once with the normal track's row count; later refreshes only redraw its
    /// items.
    /// </summary>
    bool firstEntry = true;
    private void RefreshAwardList()
    {
        if (firstEntry)
        {
            firstEntry = false;
            m_cycle.Init(getNormalAward().Count, 10, Callback);
        }
        else
        {
            m_cycle.UpdateItems();
        }

        // Keeps the scroll target no later than count - 3; with 20 rows, a jumpIndex of 18 becomes
        // 17.
        if (getNormalAward().Count - jumpIndex < 4)
        {
            jumpIndex = getNormalAward().Count-3;
        }
        m_cycle.ScrollTo(jumpIndex);
    }

    private void Callback(int index, GameObject obj)
    {
        obj.GetComponent<GrowthFundAward>().InitItem(index);
    }
    #endregion


    #region 按钮及方法
    public void OnClickClose()
    {
        UISystem.Instance.Backward(this.gameObject);
    }

    //购买高级版
    public async void OnClickBuyBtn()
    {
       if(getSeniorAwardStatus())
            return;

        if (isBuyInterval)
            return;

        if (GrowthFundGift == null)
            return;

        // With a single pay channel the purchase is sent directly; with several, a picker opens
        // and receives Refresh and SendRequest.
        if(GrowthFundGift.data["pcs"].Count <= 1)
            await SendRequest(GrowthFundGift.data["pcs"][0]["payChannel"].ToString());
        else
            UISystem.Instance.CreateMessageBox("GUI/BattlePass/ChannelSwitchMessageBox", (layer) =>
            {
                layer.gameObject.GetComponent<ChannelSwitchMessageBox>().Init(GrowthFundGift, Refresh, SendRequest);
            });
        
    }

    public async Task SendRequest(string payChannel)
    {
        UISystem.Instance.StartLoading(this.gameObject);
        // isBuyInterval and the loading screen stay on until the refresh steps below finish, which
        // blocks repeat purchases.
        isBuyInterval = true;
        PayResponse payResponse = await Singleton<StoreController>.Instance.PayByPassportForGift(payChannel,GrowthFundGift);
        // Alipay is polled: after 3 seconds, up to three refreshes 3 seconds apart, stopping once
        // the senior status reads 1. Other channels refresh once after 3 seconds.
        if(payResponse.isAlipay)
        {
            await Task.Delay(3000);
            for(int i = 1;i<4;i++)
            {
                await RefreshPage();
                if (getSeniorAwardStatus()) break;
                await Task.Delay(3000);
            }
            UISystem.Instance.OnLoadOK(this.gameObject);
            isBuyInterval = false;
        }
        else
        {
            await Task.Delay(3000);
            await RefreshPage();
            UISystem.Instance.OnLoadOK(this.gameObject);
            isBuyInterval = false;
        }
    }

    /// <summary>
    /// Completes at once without reloading anything; it is handed to the channel picker as its
    /// refresh callback.
    /// </summary>
    public async Task Refresh() {
        await Task.Delay(0);
    }
    //普通版奖励领取按钮
    public void OnClickReceiveBtn()
    {
        UISystem.Instance.StartLoading(this.gameObject);
        WWWForm form = new WWWForm();
        // receiveAll 1 claims every reachable reward in one request; the page reloads afterwards
        // even if the request fails.
        form.AddField("receiveAll", 1);
        GameServer.Instance.Request("activityNewLevelAward.php?do=GetUserLevelAward", form, async (res) =>
        {
            if (res.Success)
                UISystem.Instance.CreateMessageBox("GUI/CompettionSeason/SeasonReceiveAward", (box) =>
                {
                    box.GetComponent<SeasonReceiveAward>().Init(res.Data);
                });
            await RefreshPage();
            UISystem.Instance.OnLoadOK(this.gameObject);
        });
    }
    #endregion

    #region 奖励数据处理
    public static JsonData getNormalAward()
    {
        return GrowthFundData["Award"]["NormalAward"];
    }

    public static JsonData getSeniorAward()
    {
        return GrowthFundData["Award"]["SeniorAward"];
    }

    public static JsonData getShowAward()
    {
        return GrowthFundData["Show"];
    }

    /// <summary>
    /// True only when the server's flag converts to the string 1.
    /// </summary>
    public static bool getSeniorAwardStatus()
    {
        if (GrowthFundData["SeniorAwardStatus"].ToString() == "1")
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion
}
