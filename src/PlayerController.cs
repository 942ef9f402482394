/*
 * Keeps the running score by adding each change, which may be negative, and shows the total on the
 * HUD when one is assigned.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField]
    private HUD m_hud;

    private int m_score = 0;

    public int Score { get { return m_score; } }

    public void IncreaseScore(int _value)
    {
        m_score += _value;
        if(m_hud != null)
        {
            m_hud.UpdateScore(m_score);
        }
    }

}
