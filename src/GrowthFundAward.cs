/*
 * One row of the fund list, drawn from the shared GrowthFund data at its index. Slot 0 of each
 * array holds the normal reward and slots 1 to 3 the three senior rewards for the same level, so
 * each array needs four entries. Each slot's markers are hidden first and then set for a single
 * state: claimed, claimable (red point) or locked. The level line and label are colored by whether
 * the user has reached the level. Claiming posts the row's level, marks the local data as claimed,
 * and redraws the row and the window's receive button.
 */
using UnityEngine;
using LitJson;

public class GrowthFundAward : MonoBehaviour
{
    public UILabel m_text_Lv;
    public UISprite m_line;
    public UISprite m_lvBG1;
    public UISprite m_lvBG2;
    public CommonReward[] m_rewardList;
    public GameObject[] m_receivedList;
    public GameObject[] m_renPointList;
    public GameObject[] m_lockList;
    public GameObject[] m_lock2List;
    
    private int index;
    private int lv;

    /// <summary>
    /// Line colors for levels not yet reached and reached; the two text colors pair with them.
    /// </summary>
    private Color lockColor = new Color(186 / 255f, 191 / 255f, 208 / 255f);
    private Color unlockColor = new Color(254 / 255f, 184f / 255f, 199 / 255f);
    private Color unlockTextColor = new Color(0.49f, 0.156f, 0.001f);
    private Color lockTextColor = new Color(1, 1, 1);

    public void InitItem(int _index)
    {
        index = _index;

        JsonData data = GrowthFund.getNormalAward()[index];
        lv = int.Parse(data["Level"].ToString());

        m_rewardList[0].SetData(data["Award"][0], true);
        m_text_Lv.text = data["Level"].ToString() + LanguageSystem.Instance.IDTable.GetUIString("BattlePass_level");

        // Reset so no marker or background from an earlier call stays visible.
        m_receivedList[0].SetActive(false);
        m_renPointList[0].SetActive(false);
        m_lockList[0].SetActive(false);
        m_lock2List[0].SetActive(false);
        //背景初始化
        m_lvBG1.gameObject.SetActive(false);
        m_lvBG2.gameObject.SetActive(false);

        // Claimed and reached-but-unclaimed rows share the unlocked colors and background and
        // differ only in the marker shown.
        if (data["Get"].ToString() == "1")
        {
            m_receivedList[0].SetActive(true);
            m_line.color = unlockColor;
            m_text_Lv.color = unlockTextColor;
            m_lvBG1.gameObject.SetActive(true);
        }
        else
        {
            if (lv <= UserData.Instance.Info.Level)
            {
                m_renPointList[0].SetActive(true);
                m_line.color = unlockColor;
                m_text_Lv.color = unlockTextColor;
                m_lvBG1.gameObject.SetActive(true);
            }
            else
            {
                m_lock2List[0].SetActive(true);
                m_line.color = lockColor;
                m_text_Lv.color = lockTextColor;
                m_lvBG2.gameObject.SetActive(true);
            }
        }
        

        for (int i = 0; i < 3; i++)
        {
            int m = i + 1;
            
            m_receivedList[m].SetActive(false);
            m_renPointList[m].SetActive(false);
            m_lockList[m].SetActive(false);
            m_lock2List[m].SetActive(false);

            // The senior row at the same index must hold at least three awards.
            JsonData seniorData = GrowthFund.getSeniorAward()[index];

            m_rewardList[m].SetData(seniorData["Award"][i],true);

            if (seniorData["Get"].ToString() == "1")
            {
                m_receivedList[m].SetActive(true);
            }
            else
            {
                // Before purchase every unclaimed senior slot shows m_lockList, plus m_lock2List
                // if the level is not reached. After purchase a reached level shows the red point
                // and an unreached one shows only m_lock2List.
                if (GrowthFund.getSeniorAwardStatus())
                {
                    if (lv <= UserData.Instance.Info.Level)
                    {
                        m_renPointList[m].SetActive(true);
                    }
                    else
                    {
                        m_lock2List[m].SetActive(true);
                    }
                }
                else
                {
                    if (lv <= UserData.Instance.Info.Level)
                    {
                        m_lockList[m].SetActive(true);
                    }
                    else
                    {
                        m_lockList[m].SetActive(true);
                        m_lock2List[m].SetActive(true);
                    }
                }
            }
        }
    }
    
    public void OnClickReciveAward(GameObject obj)
    {
        UISystem.Instance.StartLoading(this.gameObject);
        WWWForm form = new WWWForm();
        // receiveAll 0 with this row's level claims only this level, unlike the window's claim-all
        // button.
        form.AddField("level", lv);
        form.AddField("receiveAll", 0);

        GameServer.Instance.Request("activityNewLevelAward.php?do=GetUserLevelAward", form, (res) =>
        {
            if (res.Success)
            {
                UISystem.Instance.CreateMessageBox("GUI/CompettionSeason/SeasonReceiveAward", (box) => 
                {
                    box.GetComponent<SeasonReceiveAward>().Init(res.Data);
                });


                //只更改领取奖励接口请求收到的那条数据

                if (GrowthFund.getSeniorAwardStatus())
                {
                    // The senior Get is marked too only when the senior track is bought.
                    GrowthFund.getNormalAward()[index]["Get"] = "1";
                    GrowthFund.getSeniorAward()[index]["Get"] = "1";
                }
                else
                    GrowthFund.getNormalAward()[index]["Get"] = "1";
            }

            
            // Runs even when the request fails, redrawing from unchanged data; FindWindow expects
            // the GrowthFund window to be open.
            InitItem(index);
            UISystem.Instance.FindWindow<GrowthFund>().RefreshReceiveBtn();

            UISystem.Instance.OnLoadOK(this.gameObject);
        });
    }
}
