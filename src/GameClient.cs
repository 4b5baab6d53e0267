/*
 * Runs queued actions on the next Update; the queue is emptied before invoking, so actions queued
 * meanwhile wait a frame.
 */
using System;
using UnityEngine;

public class GameClient : MonoBehaviour
{
    public static GameClient Instance;

    private Action m_pfunNextTick;

    void Awake()
    {
        Instance = this;
    }

    public void NextTick(Action action)
    {
        m_pfunNextTick += action;
    }

    void Update()
    {
        var actions = m_pfunNextTick;
        m_pfunNextTick = null;
        actions?.Invoke();
    }
}
