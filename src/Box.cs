/*
 * Resizes four colliders placed left, right, above and below a target so each one covers the gap
 * between its own position and the target's near edge, leaving the target itself uncovered.
 * Horizontal gaps use the target's x position plus its parent's, minus half its x scale. The upper
 * and lower boxes span the screen width, converted to the UI root's units. Init runs every frame
 * from Update, so the boxes follow the target as it moves or scales.
 */
using UnityEngine;

public class Box : MonoBehaviour
{
    public GameObject m_objTarget;
    public BoxCollider m_BoxLeft;
    public BoxCollider m_BoxRight;
    public BoxCollider m_BoxUp;
    public BoxCollider m_BoxBottom;

    private Camera m_objCamera;
    private UIRoot m_objRoot;

    public void Init()
    {
        m_objCamera = UISystem.Instance.uiCamera.GetComponent<Camera>();
        m_objRoot = UISystem.Instance.uiRoot;

        float ValueMax;
        float ValueMin;

        //左右
        ValueMax = Mathf.Abs(m_objTarget.transform.localPosition.x + m_objTarget.transform.parent.localPosition.x - m_BoxLeft.transform.localPosition.x);
        // Example: target at x 100 with scale 40 and left box at -300 gives 400 - 20 = 380.
        ValueMin = ValueMax - m_objTarget.transform.localScale.x / 2;

        m_BoxLeft.size = new Vector3(ValueMin, 640, -1);
        // Offsetting the centre by half the width makes the box run from its origin to the target
        // edge; the right box offsets the other way.
        m_BoxLeft.center = new Vector3(ValueMin / 2f, 0, -1);

        ValueMax = Mathf.Abs(m_objTarget.transform.localPosition.x + m_objTarget.transform.parent.localPosition.x - m_BoxRight.transform.localPosition.x);
        ValueMin = ValueMax - m_objTarget.transform.localScale.x / 2;

        m_BoxRight.size = new Vector3(ValueMin, 640, -1);
        m_BoxRight.center = new Vector3(-ValueMin / 2f, 0, -1);

        //上下
        Rect pixelRect = m_objCamera.pixelRect;
        float ratio = m_objRoot.pixelSizeAdjustment;

        float width = pixelRect.width;
        float height = pixelRect.height;

        // Pixel width is scaled by activeHeight / height, e.g. 640 / 1080 for a 1080-pixel screen.
        if (ratio != 1f && height > 1f)
        {
            float a = m_objRoot.activeHeight / height;
            width *= a;
            height *= a;
        }

        ValueMax = Mathf.Abs(m_objTarget.transform.localPosition.y + m_objTarget.transform.parent.localPosition.y - m_BoxUp.transform.localPosition.y);
        ValueMin = ValueMax - m_objTarget.transform.localScale.y / 2;

        m_BoxUp.size = new Vector3(width, ValueMin, -1);
        m_BoxUp.center = new Vector3(0, -ValueMin / 2f, -1);
        
        ValueMax = Mathf.Abs(m_objTarget.transform.localPosition.y + m_objTarget.transform.parent.localPosition.y - m_BoxBottom.transform.localPosition.y);
        ValueMin = ValueMax - m_objTarget.transform.localScale.y / 2;
     
        m_BoxBottom.size = new Vector3(width, ValueMin, -1);
        m_BoxBottom.center = new Vector3(0, ValueMin / 2f, -1);
    }

    void Update()
    {
        Init();
    }
}
