/*
 * Keeps a stack of opened windows and shows only the top one, unless a window opens as
 * transparent; closing a window destroys it and shows the new top. Message boxes and the guide
 * dialog are made outside the stack, and a loading mask stays up while any owner is loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UISystem : MonoBehaviour
{
    public static UISystem Instance;

    public GameObject uiCamera;
    public UIRoot uiRoot;
    public GameObject m_objLoading;

    private List<GameObject> m_lstWindows = new List<GameObject>();
    private HashSet<GameObject> m_setLoading = new HashSet<GameObject>();
    private GameObject m_objGuideDialog;

    public class Navigation
    {
        // A transparent window leaves the one beneath shown.
        public bool transparent;
    }

    void Awake()
    {
        Instance = this;
    }

    private GameObject Create(string path)
    {
        var obj = Instantiate(Resources.Load<GameObject>(path));
        obj.transform.parent = uiRoot.transform;
        return obj;
    }

    public void OpenWindow(string path)
    {
        var op = new Navigation();
        var window = Create(path);
        // Open runs before the old top is hidden, so OnLoad can set transparent.
        window.GetComponent<UIWindow>().Open(op);
        if (!op.transparent && m_lstWindows.Count > 0)
            m_lstWindows.Last().SetActive(false);
        m_lstWindows.Add(window);
    }

    public void Backward(GameObject window)
    {
        m_lstWindows.Remove(window);
        Destroy(window);
        if (m_lstWindows.Count > 0)
            m_lstWindows.Last().SetActive(true);
    }

    public T FindWindow<T>() where T : UIWindow
    {
        // Picks the topmost window that has a T; the bool conversion skips windows that lack T or
        // are destroyed, and the result is null when none has it.
        return m_lstWindows.Select(window => window.GetComponent<T>()).LastOrDefault(window => window);
    }

    public void CreateMessageBox(string path, Action<GameObject> callback)
    {
        callback(Create(path));
    }

    public void CreateDialogGuideBox(string path, Action<GameObject> callback)
    {
        m_objGuideDialog = Create(path);
        callback(m_objGuideDialog);
    }

    public void DestroyGuideDialog()
    {
        Destroy(m_objGuideDialog);
    }

    public void StartLoading(GameObject owner)
    {
        // A set, so the mask stays up until every owner has called OnLoadOK; adding one owner
        // twice counts once.
        m_setLoading.Add(owner);
        m_objLoading.SetActive(true);
    }

    public void OnLoadOK(GameObject owner)
    {
        m_setLoading.Remove(owner);
        m_objLoading.SetActive(m_setLoading.Count > 0);
    }
}
