/*
 * Shows the score and puke gauge, and runs the start countdown. While the game is playing, Update
 * lowers a three-second timer, shows the current digit and plays one sound per digit. At zero it
 * hides the counter, starts the Player and the in-game music, then disables itself. SetPukeLevel
 * must run before UpdatePukingTime, because it records the full width that the timer bar is scaled
 * from.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    [SerializeField]
    private Text m_scoreText = null;

    [SerializeField]
    private Text m_timerStart = null;

    [SerializeField]
    private Image m_jauge = null;

    [SerializeField]
    private Image m_jaugeTimer = null;

    [SerializeField]
    private Image m_jaugeBackground = null;

    /// <summary>
    /// Full width of the timer bar, set by SetPukeLevel; UpdatePukingTime multiplies it by a
    /// fraction from 0 to 1.
    /// </summary>
    private float m_jaugeTimerSize;

    [SerializeField]
    private Player m_player;

    /// <summary>
    /// Each flag makes its countdown sound play only once, although its digit stays on screen for
    /// many frames.
    /// </summary>
    private bool m_go1 = false;
    private bool m_go2 = false;
    private bool m_go3 = false;

    private float m_timer = 3f;

    public void UpdateScore(int _score)
    {
        m_scoreText.text = "score: " + _score;
    }

    public void UpdatePukingTime(float _scale)
    {
        // A fraction of 0.5 with a full width of 660 gives 330.
        m_jaugeTimer.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_jaugeTimerSize * _scale);
    }

    public void SetPukeLevel(int _level)
    {
        // Level 0, level 1 and any higher level each set fixed widths for the gauge and its two
        // bars.
        if (_level == 0)
        {
            m_jauge.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 500);
            m_jaugeTimer.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 355);
            m_jaugeBackground.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 360);
        }
        else if (_level == 1)
        {
            m_jauge.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 800);
            m_jaugeTimer.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 660);
            m_jaugeBackground.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 660);
        }
        else
        {
            m_jauge.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1265);
            m_jaugeTimer.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1140);
            m_jaugeBackground.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1140);
        }
        // Stores the width just set as the full size for later scaling.
        m_jaugeTimerSize = m_jaugeTimer.rectTransform.rect.width;
    }

    private void Update()
    {
        if (!PukeGame.Get().IsPlaying)
        {
            return;
        }

        m_timer -= Time.deltaTime;

        // Adding 1 before flooring shows 3 with 2.4 seconds left and 1 with 0.3 seconds left.
        m_timerStart.text = Mathf.FloorToInt(m_timer + 1).ToString();

        if ((m_timerStart.text == "3") && !m_go3)
        {
            m_go3 = true;
            PukeGame.Get().PlaySound(Audiotec.Countdown3);
        }
        else if ((m_timerStart.text == "2") && !m_go2)
        { 
            m_go2 = true; 
            PukeGame.Get().PlaySound(Audiotec.Countdown2); 
        }
        else if ((m_timerStart.text == "1") && !m_go1)
        { 
            m_go1 = true;
            PukeGame.Get().PlaySound(Audiotec.Countdown1); 
        }

        if (m_timer <= 0)
        {
            // Disabling the component stops Update, so this block runs only once.
            enabled = false;
            m_timerStart.gameObject.SetActive(false);
            m_player.BeginPlay();
            PukeGame.Get().StartMusicInGame();
        } 

    }
}
