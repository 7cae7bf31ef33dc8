/*
 * A lazily created singleton that counts nested pause requests. It holds Time.timeScale at 0 while
 * any request is open and restores it to 1 once each pause is matched by a resume.
 */
using UnityEngine;

public class PauseGameManager
{
    protected static PauseGameManager m_Instance = null;
    private int m_PauseCount;

    public static PauseGameManager Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new PauseGameManager();
        }
        return m_Instance;
    }

    public void PauseGame()
    {
        m_PauseCount++;
        if (m_PauseCount > 0)
        {
            Time.timeScale = 0;
        }
    }

    public void ResumeGame()
    {
        m_PauseCount--;
        // Extra resumes clamp the count back to 0, so they cannot cancel out later pauses.
        if (m_PauseCount <= 0)
        {
            Time.timeScale = 1;
            if (m_PauseCount < 0)
            {
                m_PauseCount = 0;
            }
        }
    }
}
