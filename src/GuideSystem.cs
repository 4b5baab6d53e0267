/*
 * Hands the rows in Guide/NewBieTaskGuide to DialogueShowController, then starts showing them with
 * no callback.
 */
using LitJson;
using UnityEngine;

public class GuideSystem
{
    public bool StrengthSteps;

    public void NewBieTaskGuide()
    {
        DialogueShowController.Add(JsonMapper.ToObject(Resources.Load<TextAsset>("Guide/NewBieTaskGuide").text));
        DialogueShowController.Show(null);
    }
}
