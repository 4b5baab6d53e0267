/*
 * Queues dialogue entries, built either from JSON rows or passed in ready-made, and shows them one
 * at a time in a guide dialog box. Show destroys any box it still holds and dequeues the next
 * entry. In the box's creation callback it initializes the entry and sets a callback that calls
 * Show again with the same cb. When the queue is empty, cb receives 1, so cb fires once after the
 * last entry closes, or at once if nothing was queued.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Dialogue
{
    public string strId;
    public string content;
    public string leftPerson;
    public string leftName;
    public string rightPerson;
    public string rightName;
    public string uiSpriteName_btn;
    public bool b_Callback = true;
    public bool b_topWindow = true;

    public List<string> startFuns;
    public List<string> finishFuns;

    public int stepId;
    public int guideId;
}

public static class DialogueShowController
{
    public static void Add(LitJson.JsonData dialogs)
    {
        for (int i = 0; i < dialogs.Count; i++)
        {
            var curDialogue = new Dialogue();

            curDialogue.content = dialogs[i]["Dialogue"].ToString();
            // Orientations 1 puts the speaker on the left; any other value puts it on the right,
            // leaving the other side's fields null.
            if (int.Parse(dialogs[i]["Orientations"].ToString()) == 1)
            {
                curDialogue.leftPerson = (dialogs[i]["Icon"].ToString());
                curDialogue.leftName = (dialogs[i]["NPC"].ToString());
                // The player_name placeholder becomes the user's nickname, and the icon gets an m_
                // prefix for Sex 0, otherwise f_.
                if (curDialogue.leftName == "player_name")
                {
                    curDialogue.leftPerson = (UserData.Instance.Info.Sex == 0 ? "m_" : "f_")+(dialogs[i]["Icon"].ToString());
                    curDialogue.leftName = UserData.Instance.Info.NickName;
                }
            }
            else
            {
                curDialogue.rightPerson = (dialogs[i]["Icon"].ToString());
                curDialogue.rightName = dialogs[i]["NPC"].ToString();
                if (curDialogue.rightName == "player_name")
                {
                    curDialogue.rightPerson = (UserData.Instance.Info.Sex == 0 ? "m_" : "f_")+(dialogs[i]["Icon"].ToString());
                    curDialogue.rightName = UserData.Instance.Info.NickName;
                }
            }

            m_queDialogues.Enqueue(curDialogue);
        }
    }

    public static void Add(Dialogue dialog)
    {
        m_queDialogues.Enqueue(dialog);
    }

    public static void Show(Action<int> cb)
    {
        if (null != m_pobjDialogueLayer)
            UISystem.Instance.DestroyGuideDialog();
        m_pobjDialogueLayer = null;

        if (0 == m_queDialogues.Count)
        {
            cb?.Invoke(1);
            return;
        }

        var curDialog = m_queDialogues.Dequeue();

        UISystem.Instance.CreateDialogGuideBox("Guide/White_Dialog", (layer) =>
        {
            m_pobjDialogueLayer = layer.gameObject;
            layer.GetComponent<StepDialog>().Init(curDialog);
            layer.GetComponent<StepDialog>().SetCallback((ret) => { Show(cb); });
        });
    }

    /// <summary>
    /// Shared by all callers, so entries from separate Add calls play in one sequence in the order
    /// they were added.
    /// </summary>
    private static Queue<Dialogue> m_queDialogues = new Queue<Dialogue>();
    /// <summary>
    /// Set only once the box exists, so the next Show can remove the previous box before opening
    /// another.
    /// </summary>
    private static GameObject m_pobjDialogueLayer = null;
}
