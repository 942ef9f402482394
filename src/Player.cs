/*
 * Runs the player's puke as a timer. While Playing the player moves freely and m_pukingTime drains
 * at a reduced rate. Releasing Puke long enough, or reaching m_timeBeforePuking, starts a puke.
 * While Puking the time drains at full rate, and the acrobat upgrade level decides movement.
 * Pressing Puke with pukes left goes back to Playing, and reaching zero ends the game. Start reads
 * the upgrades, the HUD countdown calls BeginPlay, and GameOver raises OnGameOver.
 */
using UnityEngine;

public class Player : Boomer
{
	public delegate void PlayerEvent();
	public PlayerEvent OnGameOver;

	enum PlayerState
	{
		Start = 0,
		Playing,
		Puking,
		Dead
	}

	[SerializeField]
	private Rigidbody2D m_rigidbody = null;

	[SerializeField]
	private ParticleSystem m_pukeParticleSystem = null;

	[SerializeField]
	private BoxCollider2D m_pukeZone = null;

	private PlayerState m_playerState = PlayerState.Start;
	/// <summary>
	/// Seconds the Puke button has been released while Playing; holding the button resets it.
	/// </summary>
	private float m_pukingCooldown = 0.0f;


	[SerializeField]
	private float m_pukingTime = 2.0f;

	[SerializeField]
	private float m_holdPukingTimeScale = 0.5f;

	[SerializeField]
	private float m_releasePukingTime = 1.0f;

	private bool m_facingRight = true;
	/// <summary>
	/// Threshold that forces a puke once holding drains m_pukingTime to it; that amount is the puke
	/// time left.
	/// </summary>
	private float m_timeBeforePuking = 5f;
	private float m_maxSpeed = 5f;
	private float m_pukingTimeTotal = 0;

	private int m_accrobatLevel;
	/// <summary>
	/// Pukes still allowed. Puke uses one up, and Heal or the Puke button can stop a puke only
	/// while one remains.
	/// </summary>
	private int m_pukeNumber;

	[SerializeField]
	private AudioSource m_audioSource = null;

	[SerializeField]
	private HUD m_hud = null;

	[SerializeField]
	private Animator m_animator = null;

	public float TimeBeforePuking { get { return m_timeBeforePuking; } }
	public bool IsDead { get { return m_playerState == PlayerState.Dead; } }
	public override bool IsPuking { get { return m_playerState == PlayerState.Puking; } }
	public bool IsPlaying { get { return (m_playerState == PlayerState.Playing || m_playerState == PlayerState.Puking); } }
	public override bool IsPlayer { get { return true; } }

	public override void Heal()
	{
		// A heal returns the player to holding while pukes remain; with none left it ends the
		// game.
		if (m_pukeNumber > 0)
		{
			m_audioSource.clip = Audiotec.PlayerHoldVomit;
			m_audioSource.Play();
			m_playerState = PlayerState.Playing;
			m_pukingCooldown = 0;
			m_pukeParticleSystem.Stop();
			m_pukeZone.enabled = false;
			PlayRunAnim();
		}
		else
		{
			GameOver();
		}
	}

	public void GameOver()
	{
		m_audioSource.Stop();
		m_hud.UpdatePukingTime(0);
		m_playerState = PlayerState.Dead;
		m_pukeZone.enabled = false;
		m_pukeParticleSystem.Stop();
		m_rigidbody.velocity = Vector2.zero;
		PlayDeadAnim();

		if (OnGameOver != null)
		{
			OnGameOver.Invoke();
		}
	}

	public void BeginPlay()
	{
		m_playerState = PlayerState.Playing;
		PlayRunAnim();
		m_audioSource.clip = Audiotec.PlayerHoldVomit;
		m_audioSource.Play();
	}

	private void PlayIdleAnim()
	{
		m_animator.SetBool("Run", false);
		m_animator.SetBool("Dead", false);
	}

	private void PlayRunAnim()
	{
		m_animator.SetBool("Run", true);
		m_animator.SetBool("Dead", false);
	}

	private void PlayDeadAnim()
	{
		m_animator.SetBool("Run", false);
		m_animator.SetBool("Dead", true);
	}

	private void Start()
	{
		// Without a PukeGame the serialized defaults stay in use.
		if (PukeGame.Get() == null)
		{
			return;
		}

		Upgrade upgrade = PukeGame.Get().Upgrade;
		m_timeBeforePuking = upgrade.GetValue(Upgrade.Category.MoreVomit);
		m_maxSpeed = upgrade.GetValue(Upgrade.Category.Speed);
		m_accrobatLevel = upgrade.GetLevel(Upgrade.Category.AccrobatVomit);
		// One puke plus one for each HoldVomit level.
		m_pukeNumber = upgrade.GetLevel(Upgrade.Category.HoldVomit) + 1;
		m_pukingTime = m_pukingTime + m_timeBeforePuking;
		m_pukingTimeTotal = m_pukingTime;

		m_hud.SetPukeLevel(upgrade.GetLevel(Upgrade.Category.MoreVomit));
	}

	private void Update()
	{
		switch (m_playerState)
		{
			case PlayerState.Start:
				break;
			case PlayerState.Playing:
				{
					UpdatePlaying();
				}
				break;
			case PlayerState.Puking:
				{
					UpdatePuking();
				}
				break;
			case PlayerState.Dead:
				break;
		}
	}

	void UpdatePlaying()
	{
		Move(true, true);

		m_pukingTime -= m_holdPukingTimeScale * Time.deltaTime;
		// The HUD gets the fraction left; 3.5 out of 7 gives 0.5.
		m_hud.UpdatePukingTime(m_pukingTime / m_pukingTimeTotal);

		if (m_pukingTime <= m_timeBeforePuking)
		{
			// A forced puke sets the count to 1, and Puke uses it up, so nothing can stop this
			// puke.
			m_pukeNumber = 1;
			Puke();
		}
		else if (!Input.GetButton("Puke"))
		{
			// Releasing the button for m_releasePukingTime seconds starts a puke.
			m_pukingCooldown += Time.deltaTime;
			if (m_pukingCooldown >= m_releasePukingTime)
			{
				Puke();
			}
		}
		else
		{
			m_pukingCooldown = 0.0f;
		}
	}

	void Puke()
	{
		if (m_pukeNumber > 0)
		{
			m_audioSource.clip = Audiotec.PlayerVomit;
			m_audioSource.Play();
			m_rigidbody.velocity = Vector2.zero;
			m_playerState = PlayerState.Puking;
			m_pukeParticleSystem.Play();
			m_pukeNumber--;
			m_pukeZone.enabled = true;
			PlayIdleAnim();
		}
	}

	void UpdatePuking()
	{
		if (m_pukeNumber > 0 && Input.GetButtonDown("Puke"))
		{
			m_audioSource.clip = Audiotec.PlayerHoldVomit;
			m_audioSource.Play();
			m_playerState = PlayerState.Playing;
			m_pukingCooldown = 0.0f;
			m_pukeParticleSystem.Stop();
		}
		else
		{
			// Acrobat level above 0 allows turning while puking, above 1 also moving.
			Move(m_accrobatLevel > 1, m_accrobatLevel > 0);

			m_pukingTime -= Time.deltaTime;
			m_hud.UpdatePukingTime(m_pukingTime / m_pukingTimeTotal);
			if (m_pukingTime <= 0)
			{
				GameOver();
			}
		}
	}

	void Move(bool _canMove, bool _canRotate)
	{
		float horizontal = Input.GetAxis("Horizontal");
		float vertical = Input.GetAxis("Vertical");
		Vector2 direction = new Vector2(horizontal, vertical);

		if (_canRotate)
		{
			if (direction.x < 0 && m_facingRight)
			{
				m_facingRight = false;
				// Turning 180 degrees around Y mirrors the sprite. m_facingRight limits rotation
				// changes to actual turns, and zero horizontal input keeps the facing.
				gameObject.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
			}
			else if (direction.x > 0 && !m_facingRight)
			{
				m_facingRight = true;
				gameObject.transform.rotation = Quaternion.identity;
			}
		}

		if (_canMove)
		{
			m_rigidbody.velocity = direction * m_maxSpeed;
		}
	}
}
