/// <summary>
/// After base setup, sets the guide system's StrengthSteps flag only for guide 3 at step 7 or
/// lower, clearing it otherwise, and starts the newbie task guide at step 17.
/// </summary>
public class Blank_Dialog : StepDialog
{
    public override void Init(Dialogue param)
    {
        base.Init(param);

        if (param.guideId == 3 && param.stepId <= 7)
        {
            Singleton<GuideSystem>.Instance.StrengthSteps = true;
        }
        else
        {
            Singleton<GuideSystem>.Instance.StrengthSteps = false;
        }

        if(param.stepId == 17)
        {
            Singleton<GuideSystem>.Instance.NewBieTaskGuide();
        }
    }
}
