using LitJson;
using UnityEngine;

public class SeasonReceiveAward : MonoBehaviour
{
    // Template of an award slot; a tap on the box closes it.
    public CommonReward m_reward;

    public void Init(JsonData awards)
    {
        for (int i = 0; i < awards.Count; i++)
        {
            var slot = Instantiate(m_reward.gameObject);
            slot.transform.parent = m_reward.transform.parent;
            slot.SetActive(true);
            slot.GetComponent<CommonReward>().Init(awards[i], true);
        }
    }

    void OnClick()
    {
        Destroy(gameObject);
    }
}
