/*
 * Keeps one in-game flag: OnEnterGame sets it, OnInit and OnExitGame clear it, and IsInGame reads
 * it.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class PlugStateManager : SingletonBehaviour<PlugStateManager>
{
    bool m_IsInGame;

    public void OnInit()
    {
        m_IsInGame = false;
    }

    public void OnEnterGame()
    {
        m_IsInGame = true;
    }

    public void OnExitGame()
    {
        m_IsInGame = false;
    }

    public bool IsInGame()
    {
        return m_IsInGame;
    }
}
