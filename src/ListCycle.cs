using System;
using UnityEngine;

/// <summary>
/// Shows a long list through a few rows made from its row template.
/// </summary>
public class ListCycle : MonoBehaviour
{
    public GameObject m_objItem;

    private GameObject[] m_arrItems;
    private int m_nCount;
    private int m_nFirst;
    private Action<int, GameObject> m_pfunFill;

    public void Init(int count, int itemCount, Action<int, GameObject> callback)
    {
        m_nCount = count;
        m_pfunFill = callback;
        m_arrItems = new GameObject[itemCount];
        for (int i = 0; i < itemCount; i++)
        {
            m_arrItems[i] = Instantiate(m_objItem);
            m_arrItems[i].transform.parent = transform;
        }
        UpdateItems();
    }

    // Rows past the end of the list are hidden.
    public void UpdateItems()
    {
        for (int i = 0; i < m_arrItems.Length; i++)
        {
            int index = m_nFirst + i;
            m_arrItems[i].SetActive(index < m_nCount);
            if (index < m_nCount)
                m_pfunFill(index, m_arrItems[i]);
        }
    }

    // Puts index first on view, as far as the list reaches.
    public void ScrollTo(int index)
    {
        m_nFirst = Math.Max(0, Math.Min(index, m_nCount - m_arrItems.Length));
        UpdateItems();
    }
}
