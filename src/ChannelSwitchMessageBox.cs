/*
 * Shows one button per pay channel of a good; a tap pays through the channel named on that button,
 * awaits the refresh, and only then closes the box.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

public class ChannelSwitchMessageBox : MonoBehaviour
{
    // Template of a channel button, whose UIButtonMessage sends OnClickChannel here.
    public GameObject m_objChannel;

    private Func<Task> m_pfunRefresh;
    private Func<string, Task> m_pfunPay;

    public void Init(GoodsData goods, Func<Task> refresh, Func<string, Task> pay)
    {
        m_pfunRefresh = refresh;
        m_pfunPay = pay;
        for (int i = 0; i < goods.data["pcs"].Count; i++)
        {
            var channel = Instantiate(m_objChannel);
            // The clone's name carries the channel, because OnClickChannel reads it back from the
            // tapped object.
            channel.name = goods.data["pcs"][i]["payChannel"].ToString();
            channel.transform.parent = m_objChannel.transform.parent;
            channel.SetActive(true);
        }
    }

    async void OnClickChannel(GameObject channel)
    {
        await m_pfunPay(channel.name);
        await m_pfunRefresh();
        Destroy(gameObject);
    }
}
