/*
 * Drives the game through Game.Tap as the console does and checks the shown UI through Game.Find.
 * xUnit builds the class anew for each test, so the constructor rebuilds the scene and the server
 * and resets the user to Ann at level 5. The tests share static singletons and the prefab table,
 * which is why parallel runs are off. Some tests edit the server's JSON before tapping open, so
 * the copy it hands out includes the edit.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        Game.LoadScene();
        // A fresh server rereads its JSON, so claims and edits from an earlier test do not carry
        // over.
        GameServer.Instance = new GameServer();
        UserData.Instance.Info.NickName = "Ann";
        UserData.Instance.Info.Level = 5;
    }

    static void Tap(string line) => Assert.True(Game.Tap(line));
    static GameObject Find(string name, int nth = 1) => Game.Find(name, nth);
    static string Text(string name, int nth = 1) => Find(name, nth).GetComponent<UILabel>().text;
    static JsonData Rows(string key) => GameServer.Instance.state["Award"][key];

    /// <summary>
    /// Names of the nth Row's shown children that are neither widgets nor buttons, which leaves the
    /// received, redPoint, lock and lock2_ marks in that build order.
    /// </summary>
    static string Marks(int row) => string.Join(" ", Find("Row", row).transform.Cast<Transform>()
        .Where(t => t.gameObject.activeSelf && !t.GetComponent<UIWidget>() && !t.GetComponent<UIButton>()).Select(t => t.gameObject.name));

    [Theory]
    [InlineData(0, "m_hero")]
    [InlineData(1, "f_hero")]
    public void GuidePlaysItsRowsInOrder(int sex, string portrait)
    {
        UserData.Instance.Info.Sex = sex;
        Tap("guide");
        Assert.Equal("Mia", Text("LeftName"));
        Assert.Null(Find("Right"));
        Tap("tap White_Dialog");
        // Row two's right speaker is the player: NickName supplies the name and Sex picks the
        // portrait.
        Assert.Equal("Ann", Text("RightName"));
        Assert.Equal(portrait, Find("RightPerson").GetComponent<UISprite>().spriteName);
        Assert.Null(Find("Left"));
        Tap("tap White_Dialog");
        Tap("tap White_Dialog");
        Assert.Null(Find("White_Dialog"));
    }

    [Theory]
    [InlineData(null, "Tap the task button.", 100, 0)]
    [InlineData("A\nB", "A\nB", 130, 15)]
    public void DialogShowsItsTextAndGrowsToIt(string content, string text, float height, float contentY)
    {
        // With no content, the test expects the text for strId guide_task; given content is shown
        // as it is.
        DialogueShowController.Add(new Dialogue { strId = "guide_task", content = content });
        DialogueShowController.Show(null);
        Assert.Equal(text, Text("Text"));
        // One frame lets the dialog fit its text: a second line grows BG from 100 to 130 and lifts
        // Content by 15, half of that.
        Tap("wait 0");
        Assert.Equal(height, Find("BG").transform.localScale.y);
        Assert.Equal(contentY, Find("Content").transform.localPosition.y);
        Tap("tap White_Dialog");
        Assert.Null(Find("White_Dialog"));
    }

    [Theory]
    [InlineData(3, 7, true, false)]
    [InlineData(3, 8, false, false)]
    [InlineData(2, 5, false, false)]
    [InlineData(3, 17, false, true)]
    public void BlankDialogSetsStrengthStepsAndStartsTaskGuide(int guideId, int stepId, bool strength, bool taskGuide)
    {
        var blank = new GameObject("Blank_Dialog");
        blank.AddComponent<Blank_Dialog>();
        Resources.prefabs["Guide/White_Dialog"] = blank;
        // Seeded with the opposite value, so the assertion shows that Show wrote the flag in every
        // case.
        Singleton<GuideSystem>.Instance.StrengthSteps = !strength;

        DialogueShowController.Add(new Dialogue { guideId = guideId, stepId = stepId });
        DialogueShowController.Show(null);
        Assert.Equal(strength, Singleton<GuideSystem>.Instance.StrengthSteps);

        int? result = null;
        int shown = 0;
        // Show is called until a callback gets a result; needing more than one call is how the
        // test sees the task guide started.
        for (; result == null; shown++)
            DialogueShowController.Show(ret => result = ret);
        Assert.Equal(taskGuide, shown > 1);
    }

    [Theory]
    [InlineData(640f / 720, "1137.78")]
    [InlineData(1f, "1280")]
    public void GuideMaskFramesItsTarget(float pixelSizeAdjustment, string width)
    {
        UISystem.Instance.uiRoot.pixelSizeAdjustment = pixelSizeAdjustment;
        Tap("wait 0");
        string Frame(string name) => $"{Find(name).GetComponent<BoxCollider>().size} {Find(name).GetComponent<BoxCollider>().center}";
        // BoxLeft runs from its own x of −569 to the target's left edge at 70 (120 − 100 / 2):
        // size 639, centre 319.5 from its position. Only the top and bottom widths follow
        // pixelSizeAdjustment.
        Assert.Equal("(639, 640, -1) (319.5, 0, -1)", Frame("BoxLeft"));
        Assert.Equal("(399, 640, -1) (-199.5, 0, -1)", Frame("BoxRight"));
        Assert.Equal($"({width}, 210, -1) (0, -105, -1)", Frame("BoxUp"));
        Assert.Equal($"({width}, 370, -1) (0, 185, -1)", Frame("BoxBottom"));
    }

    [Theory]
    [InlineData("CNY", 0, "￥68", "Buy", "buyBtn1")]
    [InlineData("usd", 1, "$68", "Bought", "buyBtn2")]
    [InlineData("EUR", 0, "", "Buy", "buyBtn1")]
    public void OpenShowsTheFund(string currency, int pass, string price, string buy, string buyButton)
    {
        // The usd row shows that currency matching ignores case; EUR gives an empty price, and
        // pass 1 shows Bought on the second button sprite.
        GameServer.Instance.state["Goods"]["productDefaultCurrency"] = currency;
        GameServer.Instance.state["SeniorAwardStatus"] = pass;
        Tap("open");
        Assert.Equal("1 Lv", Text("Lv"));
        Assert.Equal("10 Lv", Text("Lv", 10));
        Assert.Equal("gem", Find("show0").GetComponent<UISprite>().spriteName);
        Assert.Equal(price, Text("price"));
        Assert.Equal(buy, Text("text_buy"));
        Assert.NotNull(Find(buyButton));
    }

    [Theory]
    [InlineData(0, 1, true)]
    [InlineData(1, 0, true)]
    [InlineData(1, 1, false)]
    public void ReceiveButtonWaitsForAnUnclaimedReward(int normal, int premium, bool enabled)
    {
        // At level 1 only the first row is reached; the button stays enabled while either of its
        // two rewards is unclaimed.
        UserData.Instance.Info.Level = 1;
        Rows("NormalAward")[0]["Get"] = normal;
        Rows("SeniorAward")[0]["Get"] = premium;
        Tap("open");
        Assert.Equal(enabled, Find("btn_receive").GetComponent<UIButton>().isEnabled);
    }

    [Theory]
    [InlineData(0, "redPoint0 lock1 lock2 lock3", "lock1 lock2 lock3 lock2_0 lock2_1 lock2_2 lock2_3")]
    [InlineData(1, "redPoint0 redPoint1 redPoint2 redPoint3", "lock2_0 lock2_1 lock2_2 lock2_3")]
    public void RowShowsEachSlotsState(int pass, string reached, string unreached)
    {
        GameServer.Instance.state["SeniorAwardStatus"] = pass;
        // Rows count in shown order: row 3 is fully claimed, row 1 is reached but unclaimed, and
        // row 6 is beyond level 5; without the pass, slots 1–3 lock even on reached rows.
        Rows("NormalAward")[2]["Get"] = 1;
        Rows("SeniorAward")[2]["Get"] = 1;
        Tap("open");
        Assert.Equal(reached, Marks(1));
        Assert.Equal("received0 received1 received2 received3", Marks(3));
        Assert.Equal(unreached, Marks(6));
        Assert.Equal(new Color(254 / 255f, 184 / 255f, 199 / 255f), Find("line", 1).GetComponent<UISprite>().color);
        Assert.Equal(new Color(186 / 255f, 191 / 255f, 208 / 255f), Find("line", 6).GetComponent<UISprite>().color);
    }

    [Fact]
    public void RowButtonClaimsItsLevel()
    {
        UserData.Instance.Info.Level = 1;
        GameServer.Instance.state["SeniorAwardStatus"] = 1;
        Tap("open");
        Tap("tap btn_get");
        // The second row's button asks for level 2, above the user's level 1, so nothing more is
        // given: four slots in all, the level 1 rewards with the pass.
        Tap("tap btn_get 2");
        Assert.NotNull(Find("award", 4));
        Assert.Null(Find("award", 5));
        Assert.Equal("received0 received1 received2 received3", Marks(1));
        Assert.Equal("lock2_0 lock2_1 lock2_2 lock2_3", Marks(2));
        Assert.False(Find("btn_receive").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void ReceiveButtonClaimsEveryReachedLevel()
    {
        Tap("open");
        Tap("tap btn_receive");
        // The second tap must not open another box; level 5 without the pass gives five slots, and
        // the mask is down because the server answers at once.
        Tap("tap btn_receive");
        Assert.Null(Find("SeasonReceiveAward", 2));
        Assert.NotNull(Find("award", 5));
        Assert.Null(Find("award", 6));
        Assert.Equal("received0 lock1 lock2 lock3", Marks(5));
        Assert.Null(Find("LoadingMask"));
    }

    [Theory]
    [InlineData("[{\"payChannel\":\"WeChat\"}]", null)]
    [InlineData("[{\"payChannel\":\"WeChat\"},{\"payChannel\":\"Alipay\"}]", "WeChat")]
    public void BuyPaysThroughAChannelThenReloads(string channels, string channel)
    {
        // One channel pays at once; two open the chooser, where the WeChat clone is tapped by its
        // name.
        GameServer.Instance.state["Goods"]["pcs"] = JsonMapper.ToObject(channels);
        Tap("open");
        Tap("tap btn_buy");
        Assert.Equal(channel != null, Find("ChannelSwitchMessageBox") != null);
        if (channel != null)
            Tap("tap " + channel);
        Assert.NotNull(Find("LoadingMask"));
        Assert.Equal("Buy", Text("text_buy"));
        // The store never marks the pass bought, so the test sets it; 3.2 seconds of frames run
        // the posted continuations until the reload shows Bought.
        GameServer.Instance.state["SeniorAwardStatus"] = 1;
        Tap("wait 3.2");
        Assert.Equal("Bought", Text("text_buy"));
        Assert.Null(Find("LoadingMask"));
        Assert.Null(Find("ChannelSwitchMessageBox"));
    }

    [Fact]
    public void CloseButtonClosesTheWindow()
    {
        Tap("open");
        Tap("tap btn_close");
        Assert.Null(Find("GrowthFund"));
    }
}
