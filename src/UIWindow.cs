/*
 * Base of stacked windows: Open passes the Navigation to OnLoad, which does nothing here.
 */
using UnityEngine;

public class UIWindow : MonoBehaviour
{
    protected virtual void OnLoad(UISystem.Navigation op)
    {
    }

    internal void Open(UISystem.Navigation op)
    {
        OnLoad(op);
    }
}
