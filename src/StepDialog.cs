/*
 * Base of a guide dialog step: Init keeps the row's ID and text for subclasses and shows each
 * speaker side, and SetCallback stores an int callback for subclasses.
 */
using System;
using UnityEngine;

public class StepDialog : MonoBehaviour
{
    public GameObject m_objLeft;
    public UILabel m_labelLeftName;
    public UISprite m_spriteLeftPerson;
    public GameObject m_objRight;
    public UILabel m_labelRightName;
    public UISprite m_spriteRightPerson;

    protected string m_strId;
    protected string m_strContent;
    protected Action<int> m_pfunCallback;

    public virtual void Init(Dialogue param)
    {
        m_strId = param.strId;
        m_strContent = param.content;

        ShowSpeaker(m_objLeft, m_labelLeftName, m_spriteLeftPerson, param.leftName, param.leftPerson);
        ShowSpeaker(m_objRight, m_labelRightName, m_spriteRightPerson, param.rightName, param.rightPerson);
    }

    // A side with no speaker is hidden; a layer without speaker panels shows none.
    private void ShowSpeaker(GameObject side, UILabel name, UISprite person, string speaker, string portrait)
    {
        if (!side)
            return;

        // Only a null speaker hides a side; an empty name still shows it, and name and portrait
        // are set either way.
        side.SetActive(null != speaker);
        name.text = speaker;
        person.spriteName = portrait;
    }

    public void SetCallback(Action<int> callback)
    {
        m_pfunCallback = callback;
    }
}
