/*
 * Guide dialog that writes the dialogue's string ID or text into its label, on the next tick grows
 * the background to fit the content, and passes 1 to its callback when clicked.
 */
using UnityEngine;

public class GuideContent : StepDialog
{
    public StringIDLabel m_strlabelContent;
    public UIWidget m_widgetBG;
    public Transform m_tsfContent;

    public override void Init(Dialogue param)
    {
        base.Init(param);

        if (null == m_strlabelContent)
            return;

        if (null != m_strId)
            m_strlabelContent.stringID = m_strId;

        if (null != m_strContent)
            m_strlabelContent.text = m_strContent;

        if (!m_widgetBG)
            return;
        GameClient.Instance.NextTick(AdjustDescribePanel);
    }

    private void AdjustDescribePanel()
    {
        if (!this || !m_tsfContent)
            return;

        var bounds = NGUIMath.CalculateRelativeWidgetBounds(m_tsfContent);
        var scale = m_widgetBG.transform.localScale;
        // Target height is twice the content height plus 50; bounds 100 and scale 200 give delta
        // 50, so the background grows to 250 and the content moves up 25. It never shrinks.
        var delta = bounds.size.y * 2 + 50 - scale.y;
        if (delta < 0)
            return;

        scale.y += delta;
        m_widgetBG.transform.localScale = scale;

        var pos = m_tsfContent.localPosition;
        pos.y += delta / 2;
        m_tsfContent.localPosition = pos;
    }

    void OnClick()
    {
        if(null != m_pfunCallback)
            m_pfunCallback(1);
    }
}
