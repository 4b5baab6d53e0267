// The start, doing the engine's part: it builds the scene and the prefabs in code, signs the player
// in from its arguments (nickname, sex, level), reads taps and prints the active UI after each.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Game
{
    /// <summary>
    /// Missing arguments fall back to Player, sex 0 and level 5; a sex or level that is not a
    /// number makes int.Parse throw before the scene loads.
    /// </summary>
    public static void Main(string[] args)
    {
        UserData.Instance.Info.NickName = args.ElementAtOrDefault(0) ?? "Player";
        UserData.Instance.Info.Sex = int.Parse(args.ElementAtOrDefault(1) ?? "0");
        UserData.Instance.Info.Level = int.Parse(args.ElementAtOrDefault(2) ?? "5");
        LoadScene();
        // Reads taps until input ends or a line trims to quit; the tree is printed only after a
        // tap that was carried out.
        for (var line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
        {
            if (Tap(line))
                Print();
        }
    }

    /// <summary>
    /// Runs one command line and returns whether it was carried out: false for an empty or unknown
    /// line, a wait without a number, or a tap on no shown object.
    /// </summary>
    public static bool Tap(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "open":
                UISystem.Instance.OpenWindow("GUI/GrowthFund");
                return true;
            case "guide":
                Singleton<GuideSystem>.Instance.NewBieTaskGuide();
                return true;
            case "wait" when words.Length == 2 && float.TryParse(words[1], out var seconds):
                var end = DateTime.Now.AddSeconds(seconds);
                // The do-while always runs one frame, so wait 0 runs exactly one PlayerLoop.Frame:
                // after the 10 ms sleep the end time has passed.
                do
                {
                    PlayerLoop.Frame();
                    Thread.Sleep(10);
                } while (DateTime.Now < end);
                return true;
            case "tap" when words.Length > 1:
                // The optional third word picks the nth match, counting from 1; a missing or
                // non-integer one means the first, and later words are ignored.
                var obj = Find(words[1], words.Length > 2 && int.TryParse(words[2], out var nth) ? nth : 1);
                if (obj == null)
                {
                    Console.WriteLine($"no active object {string.Join(' ', words.Skip(1))}");
                    return false;
                }
                // NGUI's click; a disabled button takes none.
                if (obj.GetComponent<UIButton>()?.isEnabled != false)
                    obj.SendMessage("OnClick");
                return true;
        }
        Console.WriteLine($"unknown tap: {line}");
        return false;
    }

    /// <summary>
    /// Gives the nth shown object with that name, in the order Print lists them, or null; an nth of
    /// 1 or less gives the first match.
    /// </summary>
    public static GameObject Find(string name, int nth = 1)
    {
        return Active(UISystem.Instance.uiRoot.transform, 0).Select(a => a.obj).Where(obj => obj.name == name).Skip(nth - 1).FirstOrDefault();
    }

    /// <summary>
    /// Walks depth first, parent before children, starting at parent's children; an inactive object
    /// hides its whole subtree, so Find and Print see only what is shown.
    /// </summary>
    static IEnumerable<(GameObject obj, int depth)> Active(Transform parent, int depth)
    {
        foreach (Transform child in parent)
        {
            if (!child.gameObject.activeSelf)
                continue;
            yield return (child.gameObject, depth);
            foreach (var inner in Active(child, depth + 1))
                yield return inner;
        }
    }

    static void Print()
    {
        foreach (var (obj, depth) in Active(UISystem.Instance.uiRoot.transform, 0))
        {
            var line = new string(' ', depth * 2) + obj.name;
            var label = obj.GetComponent<UILabel>();
            if (label)
                line += $" \"{label.text?.Replace("\n", "\\n")}\"";
            var sprite = obj.GetComponent<UISprite>();
            if (sprite)
                line += $" sprite {sprite.spriteName} {obj.transform.localScale}";
            if (obj.GetComponent<UIButton>()?.isEnabled == false)
                line += " disabled";
            var collider = obj.GetComponent<BoxCollider>();
            if (collider)
                line += $" size {collider.size} center {collider.center}";
            Console.WriteLine(line);
        }
        Console.WriteLine();
    }

    public static void LoadScene()
    {
        // Builds the UI root with its singletons and masks, then registers four prefabs by
        // Resources path; each test calls it again, replacing the instances and prefabs.
        var root = new GameObject("UIRoot");
        var uiRoot = root.AddComponent<UIRoot>();
        // 640 / 720 ≈ 0.889; with it the guide mask test expects 1280 camera pixels to span
        // 1137.78 units (1280 × 640 / 720), and 1280 with 1.
        uiRoot.pixelSizeAdjustment = 640f / 720;
        root.AddComponent<GameClient>();
        var ui = root.AddComponent<UISystem>();
        ui.uiRoot = uiRoot;
        ui.uiCamera = Child(root, "Camera");
        ui.uiCamera.AddComponent<Camera>().pixelRect = new Rect { width = 1280, height = 720 };
        ui.m_objLoading = Child(root, "LoadingMask");
        ui.m_objLoading.SetActive(false);

        var mask = Child<Box>(root, "GuideMask");
        mask.m_objTarget = Sprite(Child(mask.gameObject, "Panel", 120, 80), "Target").gameObject;
        // A sprite's scale is its size, so the target spans x 70 to 170 and y 50 to 110 around its
        // panel at (120, 80).
        mask.m_objTarget.transform.localScale = new Vector3(100, 60, 1);
        // The four boxes sit on the screen's edges, 569 ≈ 1137.78 / 2 and 320 = 640 / 2 from the
        // centre; the mask test expects each one sized from its edge to the target's edge.
        mask.m_BoxLeft = Child<BoxCollider>(mask.gameObject, "BoxLeft", -569, 0);
        mask.m_BoxRight = Child<BoxCollider>(mask.gameObject, "BoxRight", 569, 0);
        mask.m_BoxUp = Child<BoxCollider>(mask.gameObject, "BoxUp", 0, 320);
        mask.m_BoxBottom = Child<BoxCollider>(mask.gameObject, "BoxBottom", 0, -320);
        // Makes root the tree each frame updates and installs the queue that awaited continuations
        // are posted to; the prefabs below stay outside root, so they get no Update and Find never
        // returns them.
        PlayerLoop.Load(root);

        var dialog = new GameObject("White_Dialog");
        var guide = dialog.AddComponent<GuideContent>();
        (guide.m_objLeft, guide.m_labelLeftName, guide.m_spriteLeftPerson) = Speaker(dialog, "Left");
        (guide.m_objRight, guide.m_labelRightName, guide.m_spriteRightPerson) = Speaker(dialog, "Right");
        guide.m_widgetBG = Sprite(dialog, "BG");
        guide.m_widgetBG.transform.localScale = new Vector3(600, 100, 1);
        guide.m_tsfContent = Child(dialog, "Content").transform;
        guide.m_strlabelContent = Child<StringIDLabel>(guide.m_tsfContent.gameObject, "Text");
        guide.m_strlabelContent.transform.localScale = new Vector3(20, 20, 1);
        Resources.prefabs["Guide/White_Dialog"] = dialog;

        var window = new GameObject("GrowthFund");
        var fund = window.AddComponent<GrowthFund>();
        fund.m_cycle = Child<ListCycle>(window, "List");
        var row = fund.m_cycle.m_objItem = Child(fund.m_cycle.gameObject, "Row");
        // The row template stays hidden; ListCycle clones it and shows only the rows that have
        // data.
        row.SetActive(false);
        var award = row.AddComponent<GrowthFundAward>();
        award.m_text_Lv = Child<UILabel>(row, "Lv");
        award.m_line = Sprite(row, "line");
        award.m_lvBG1 = Sprite(row, "bg1");
        award.m_lvBG2 = Sprite(row, "bg2");
        award.m_rewardList = Enumerable.Range(0, 4).Select(i => Reward(row, "reward" + i)).ToArray();
        // Names like lock2_0 keep the second mark set apart from lock2, the third mark of the lock
        // set.
        GameObject[] Marks(string mark) => Enumerable.Range(0, 4).Select(i => Child(row, mark + i)).ToArray();
        award.m_receivedList = Marks("received");
        award.m_renPointList = Marks("redPoint");
        award.m_lockList = Marks("lock");
        award.m_lock2List = Marks("lock2_");
        // The button targets its own row, and Instantiate points the clone's target at the cloned
        // row, so each row's button reports to that row.
        Button(row, "btn_get", row, "OnClickReciveAward");
        fund.RewardList = Enumerable.Range(0, 3).Select(i => Reward(window, "show" + i)).ToArray();
        fund.price = Child<UILabel>(window, "price");
        fund.btn_buy = Button(window, "btn_buy", window, "OnClickBuyBtn");
        fund.text_buy = Child<UILabel>(fund.btn_buy.gameObject, "text_buy");
        fund.obj_buyBtn1 = Sprite(fund.btn_buy.gameObject, "buyBtn1").gameObject;
        fund.obj_buyBtn2 = Sprite(fund.btn_buy.gameObject, "buyBtn2").gameObject;
        fund.btn_receive = Button(window, "btn_receive", window, "OnClickReceiveBtn");
        // Window buttons target the window prefab and are retargeted to the opened clone the same
        // way.
        Button(window, "btn_close", window, "OnClickClose");
        Resources.prefabs["GUI/GrowthFund"] = window;

        var channels = new GameObject("ChannelSwitchMessageBox");
        var channel = channels.AddComponent<ChannelSwitchMessageBox>().m_objChannel = Button(channels, "Channel", channels, "OnClickChannel").gameObject;
        channel.SetActive(false);
        Resources.prefabs["GUI/BattlePass/ChannelSwitchMessageBox"] = channels;

        var awards = new GameObject("SeasonReceiveAward");
        var reward = awards.AddComponent<SeasonReceiveAward>().m_reward = Reward(awards, "award");
        reward.gameObject.SetActive(false);
        Resources.prefabs["GUI/CompettionSeason/SeasonReceiveAward"] = awards;
    }

    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent.transform;
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    static T Child<T>(GameObject parent, string name, float x = 0, float y = 0) where T : Component, new()
    {
        return Child(parent, name, x, y).AddComponent<T>();
    }

    // Art is a placeholder: a sprite is just its name.
    static UISprite Sprite(GameObject parent, string name)
    {
        var sprite = Child<UISprite>(parent, name);
        sprite.spriteName = name;
        return sprite;
    }

    /// <summary>
    /// UIButtonMessage forwards a tap as functionName on target, passing the button object; the
    /// added UIButton holds the enabled flag that Tap checks.
    /// </summary>
    static UIButton Button(GameObject parent, string name, GameObject target, string functionName)
    {
        var message = Child<UIButtonMessage>(parent, name);
        message.target = target;
        message.functionName = functionName;
        return message.gameObject.AddComponent<UIButton>();
    }

    static CommonReward Reward(GameObject parent, string name)
    {
        var reward = Child<CommonReward>(parent, name);
        reward.m_spriteIcon = reward.gameObject.AddComponent<UISprite>();
        reward.m_labelNum = Child<UILabel>(reward.gameObject, "num");
        return reward;
    }

    static (GameObject, UILabel, UISprite) Speaker(GameObject dialog, string side)
    {
        var obj = Child(dialog, side);
        return (obj, Child<UILabel>(obj, side + "Name"), Sprite(obj, side + "Person"));
    }
}
