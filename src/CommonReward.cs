/*
 * Fills a reward slot from an award's JSON: the icon from Icon, the count from Num, shown only
 * when showNum is true.
 */
using LitJson;
using UnityEngine;

public class CommonReward : MonoBehaviour
{
    public UISprite m_spriteIcon;
    public UILabel m_labelNum;

    public void SetData(JsonData award, bool showNum)
    {
        m_spriteIcon.spriteName = award["Icon"].ToString();
        m_labelNum.text = award["Num"].ToString();
        m_labelNum.gameObject.SetActive(showNum);
    }

    public void Init(JsonData award, bool showNum)
    {
        SetData(award, showNum);
    }
}
