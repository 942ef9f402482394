/*
 * Runs a crowd member as a timed state machine. Each frame Update adds to m_timeInState, moves by
 * m_velocity, may switch to chasing the Player, and ends the current state once m_timeInState
 * passes m_actionDuration. Touching an active puke trigger leads to GonnaPuke, and that state's
 * timeout calls Puke. Puke either starts this enemy's own puking, which ends in Dead, or makes it
 * flee in Panic. Every transition resets the timer and picks a new duration before it sets the
 * state.
 */
using UnityEngine;

public class Enemy : Boomer
{
	public delegate void ScoreIncreaseEvent(int value);
	public delegate void PukeTargetEvent();

	/// <summary>
	/// Invoked with +m_scoreValue when a puke starts and with -m_scoreValue when Heal cuts one
	/// short.
	/// </summary>
	public ScoreIncreaseEvent OnScoreIncrease;
	/// <summary>
	/// Invoked on entering GonnaPuke, or by a forced Puke that skipped GonnaPuke, so listeners can
	/// count enemies about to puke or puking.
	/// </summary>
	public PukeTargetEvent OnPukeTargetEnter;
	/// <summary>
	/// Counterpart of OnPukeTargetEnter, invoked from Die, from a failed puke roll and from Heal.
	/// </summary>
	public PukeTargetEvent OnPukeTargetExit;

	// Components
	[SerializeField]
	private Animator m_animator;

	// Parameters
	[SerializeField]
	private float m_speedMin = 0.0f;

	[SerializeField]
	private float m_speedMax = 1.0f;

	[SerializeField]
	private float m_speedPanicMultiplier = 1.0f;

	[SerializeField]
	private float m_speedGonnaPukeMultiplier = 1.0f;


	[SerializeField]
	private ParticleSystem m_pukeParticleSystem = null;

	[SerializeField]
	private Collider2D m_pukeZone = null;



	[SerializeField]
	private bool m_isPukeEater = false;

	[SerializeField]
	private bool m_isPlayerFollower = false;

	[SerializeField]
	private float m_followPlayerDistance = 0.0f;

	[SerializeField]
	private bool m_isPlayerCatcher = false;

	[SerializeField]
	private float m_catchPlayerDistance = 0.0f;


	[Header("Idle")]
	[SerializeField]
	private float m_moveDurationMin = 1.0f;

	[SerializeField]
	private float m_moveDurationMax = 2.0f;

	[SerializeField]
	[Range(0.0f, 1.0f)]
	private float m_stopChances = 0.5f;

	[SerializeField]
	private float m_stopDurationMin = 1.0f;

	[SerializeField]
	private float m_stopDurationMax = 2.0f;

	[Header("GonnaPuke")]
	[SerializeField]
	[Range(0.0f, 1.0f)]
	private float m_pukeChances = 0.5f;

	[SerializeField]
	private float m_pukeDurationMin = 1.0f;

	[SerializeField]
	private float m_pukeDurationMax = 2.0f;

	[SerializeField]
	private float m_gonnaPukeDurationMin = 1.0f;

	[SerializeField]
	private float m_gonnaPukeDurationMax = 2.0f;

	[SerializeField]
	private int m_scoreValue = 1;

	[SerializeField]
	private float m_eatPukeDuration = 1.0f;

	[SerializeField]
	private AudioSource m_pukeSource = null;

	[SerializeField]
	private EnemyType m_enemyType = EnemyType.Basic;


	// State machine
	public enum EnemyType
	{
		Basic = 0,
		Fat,
		Kid,
		Chien
	}

	enum EnemyState
	{
		Idle = 0,
		Roam,
		Panic,
		EatPuke,
		GonnaPuke,
		Puke,
		Dead,
		GoToPlayer,
		CatchPlayer
	}

	/// <summary>
	/// Start moves the enemy straight into Roam. A rest from TakeABreak also keeps Roam, only with
	/// zero velocity.
	/// </summary>
	EnemyState m_state = EnemyState.Idle;

	// Values
	float m_speed = 0.0f;
	Vector2 m_velocity = Vector2.zero;

	/// <summary>
	/// Seconds since the last transition, compared with m_actionDuration to end timed states.
	/// </summary>
	float m_timeInState = 0.0f;
	float m_actionDuration = 0.0f;

	SpriteRenderer m_spriteRenderer = null;

	/// <summary>
	/// While this is null, following and catching never start.
	/// </summary>
	public Player Player { private get; set; }
	
	public override bool IsPuking { get { return m_state == EnemyState.Puke; } }
	public override bool IsPlayer { get { return false; } }
	public bool IsDead { get { return m_state == EnemyState.Dead; } }

    void Start()
	{
		m_speed = Random.Range(m_speedMin, m_speedMax);

		if (m_pukeZone != null)
		{
			m_pukeZone.enabled = false;
		}

		// Begins roaming in a random unit direction; for example, (0.6, -0.8) times m_speed.
		StartMoving(Random.insideUnitCircle.normalized, false);
	}

	void Update()
	{
		m_timeInState += Time.deltaTime;

		Move();

		// Only a playing Player within range starts the chase, and the Dead, puke and eating
		// states are never interrupted. m_timeInState is not reset because GoToPlayer never times
		// out.
		if (Player != null && m_isPlayerFollower && Player.IsPlaying && m_state != EnemyState.GoToPlayer &&
			m_state != EnemyState.Dead && m_state != EnemyState.Puke && m_state != EnemyState.GonnaPuke && m_state != EnemyState.EatPuke &&
			Vector3.Distance(Player.transform.position, transform.position) < m_followPlayerDistance)
		{
			PlayGoToPlayerAnim();
			m_state = EnemyState.GoToPlayer;
		}

		switch (m_state)
		{
			case EnemyState.Roam:
				{
					// With m_stopChances 0.5, a roll of 0.7 moves on and 0.3 rests. A rest keeps
					// the Roam state, so its own timeout rolls again.
					if (m_timeInState > m_actionDuration)
					{
						if (Random.Range(0.0f, 1.0f) > m_stopChances)
						{
							StartMoving(Random.insideUnitCircle.normalized, false);
						}
						else
						{
							TakeABreak();
						}
					}
				}
				break;
			case EnemyState.Panic:
				{
					// Panic ends in ordinary roaming in a fresh direction.
					if (m_timeInState > m_actionDuration)
					{
						StartMoving(Random.insideUnitCircle.normalized, false);
					}
				}
				break;
			case EnemyState.EatPuke:
				{
					if (m_timeInState > m_actionDuration)
					{
						// Stops the eating sound that PlayEatPukeAnim started.
						m_pukeSource.Stop();
						StartMoving(Random.insideUnitCircle.normalized, false);
					}
				}
				break;
			case EnemyState.GonnaPuke:
				{
					// After its random delay, Puke decides whether the enemy really pukes or
					// panics.
					if (m_timeInState > m_actionDuration)
					{
						Puke();
					}
				}
				break;
			case EnemyState.Puke:
				{
					// Puking for the whole drawn duration kills the enemy; nothing leaves Dead.
					if (m_timeInState > m_actionDuration)
					{
						Die();
					}
				}
				break;
			case EnemyState.Dead:
				break;
			case EnemyState.GoToPlayer:
				{
					// Re-aims at the Player every frame; only a catch leaves this state.
					GoToPlayer();
				}
				break;
			case EnemyState.CatchPlayer:
				break;
		}
	}

	// Transitions
	void StartMoving(Vector2 direction, bool panic)
	{
		// A unit direction gives speed m_speed; roaming and panic both reset the timer and draw
		// from the move duration range.
		m_velocity = direction * m_speed;
		m_timeInState = 0.0f;
		m_actionDuration = Random.Range(m_moveDurationMin, m_moveDurationMax);

		LookAtDirection();

		if (panic == true)
		{
			m_velocity *= m_speedPanicMultiplier;
			PlayPanicAnim();
			m_state = EnemyState.Panic;
		}
		else
		{
			PlayRoamAnim();
			m_state = EnemyState.Roam;
		}
	}

	void GoToPlayer()
	{
		// Player.GameOver runs before the catch animation and the stop, and it raises the player's
		// OnGameOver.
		if (m_isPlayerCatcher && Vector3.Distance(Player.transform.position, transform.position) < m_catchPlayerDistance)
		{
			m_state = EnemyState.CatchPlayer;
			Player.GameOver();
			PlayCatchPlayerAnim();
			Stop();
		}
		else
		{
			// Recomputed every frame, so the enemy tracks a moving Player at speed m_speed; the z
			// difference is dropped in the Vector2 conversion.
			m_velocity = ((Player.transform.position - transform.position).normalized) * m_speed;
			LookAtDirection();
		}
	}

	void GonnaPuke()
	{
		m_velocity *= m_speedGonnaPukeMultiplier;
		m_timeInState = 0.0f;
		m_actionDuration = Random.Range(m_gonnaPukeDurationMin, m_gonnaPukeDurationMax);
		PlayGonnaPukeAnim();

		// Raised before the state changes, so listeners count this enemy while it is still in its
		// earlier state.
		if (OnPukeTargetEnter != null)
		{
			OnPukeTargetEnter.Invoke();
		}

		m_state = EnemyState.GonnaPuke;
	}

	void EatPuke()
	{
		// The enemy stands still for the fixed m_eatPukeDuration.
		Stop();
		m_timeInState = 0.0f;
		m_actionDuration = m_eatPukeDuration;
		PlayEatPukeAnim();
		m_state = EnemyState.EatPuke;
	}

	void Die()
	{
		// m_actionDuration is left as is because Dead has no timeout.
		Stop();
		m_timeInState = 0.0f;
		PlayDeadAnim();

		if (m_pukeZone != null)
		{
			m_pukeZone.enabled = false;
		}

		if (OnPukeTargetExit != null)
		{
			OnPukeTargetExit.Invoke();
		}

		m_state = EnemyState.Dead;
	}


	// Methods
	void LookAtDirection()
	{
		// Mathf.Sign returns 1 for zero, so a stopped or purely vertical enemy faces the default
		// way; a negative x turns it 180 degrees around Y to mirror it.
		if (Mathf.Sign(m_velocity.x) < 0)
        {
			transform.eulerAngles = Vector3.up * 180;
		}
		else
        {
			transform.eulerAngles = Vector3.zero;
		}
	}

	void TakeABreak()
	{
		// Zeroes the velocity but keeps the Roam state, so Update's Roam branch times out this
		// rest with the same roll.
		Stop();
		PlayIdleAnim();
		m_timeInState = 0.0f;
		m_actionDuration = Random.Range(m_stopDurationMin, m_stopDurationMax);
	}

	void Move()
	{
		// Velocity is in units per second, so multiplying by the frame time keeps movement
		// independent of frame rate.
		Vector3 displacement = m_velocity * Time.deltaTime;
		transform.position += displacement;
	}

	void Stop()
	{
		m_velocity = Vector2.zero;
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject.layer == LayerMask.NameToLayer("Wall"))
		{
			// Bounces by flipping both components, not by reflecting off the wall's normal.
			m_velocity = -m_velocity;

			LookAtDirection();
		}
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		// Ignores puke while Dead or already in a puke or eating state, so the sequence under way
		// runs to its end.
		if (collision.gameObject.layer == LayerMask.NameToLayer("Puke") &&
            m_state != EnemyState.Dead &&
            m_state != EnemyState.Puke &&
            m_state != EnemyState.GonnaPuke &&
            m_state != EnemyState.EatPuke)
        {
			// The trigger sits on a child of the puking Boomer, so the component is read from the
			// parent object.
			Boomer other = collision.gameObject.transform.parent.gameObject.GetComponent<Boomer>();
			if (other.IsPuking == true)
            {
				bool dontGo = false;
				// An eater always eats and heals the source. A catcher ignores the player's puke.
				// Anyone else gets sick, and an eater that is also a catcher still eats the
				// player's puke.
				if (m_isPukeEater)
                {
					EatPuke();
					other.Heal();
					dontGo = true;
				}
				if (m_isPlayerCatcher && other.IsPlayer)
                {
					dontGo = true;
				}
				if (!dontGo)
                {
					GonnaPuke();
				}
			}
		}
	}

	public void Puke(bool force = false)
	{
		// A forced puke that skips GonnaPuke raises the enter event itself, so listeners see the
		// same count as on the normal path.
		if (force && m_state != EnemyState.GonnaPuke && OnPukeTargetEnter != null)
		{
			OnPukeTargetEnter.Invoke();
		}

		Stop();
		m_timeInState = 0.0f;
		// Drawn before the roll because the particle duration below also uses it.
		m_actionDuration = Random.Range(m_pukeDurationMin, m_pukeDurationMax);

		// With m_pukeChances 0.3, a roll of 0.2 pukes and a roll of 0.5 panics.
		if (force || Random.Range(0.0f, 1.0f) <= m_pukeChances)
		{
			if (m_pukeParticleSystem != null)
			{
				// A particle system's main duration can be changed only while it is not playing.
				if (!m_pukeParticleSystem.isPlaying)
				{
					var main = m_pukeParticleSystem.main;
					main.duration = m_actionDuration;
				}

				m_pukeParticleSystem.Play();
			}

			m_state = EnemyState.Puke;

			PlayPukeAnim();

			if (m_pukeZone != null)
			{
				m_pukeZone.enabled = true;
			}

			if (OnScoreIncrease != null)
			{
				OnScoreIncrease.Invoke(m_scoreValue);
			}
		}
		else
		{
			// On a failed roll the enemy flees in panic and ends its puke-target period.
			StartMoving(Random.insideUnitCircle.normalized, true);

			if (OnPukeTargetExit != null)
			{
				OnPukeTargetExit.Invoke();
			}
		}
	}

	public override void Heal()
	{
		// Only a puking enemy can be healed. It takes back the score it earned, stops its
		// particles and sound, panics and leaves the puke-target count.
		if (m_state == EnemyState.Puke)
        {
			if (m_pukeParticleSystem != null && m_pukeParticleSystem.isPlaying)
			{
				m_pukeParticleSystem.Stop();
			}

			if (OnScoreIncrease != null)
			{
				OnScoreIncrease.Invoke(-m_scoreValue);
			}

			m_pukeSource.Stop();
			StartMoving(Random.insideUnitCircle.normalized, true);

			if (OnPukeTargetExit != null)
			{
				OnPukeTargetExit.Invoke();
			}
		}
	}

	// Debug
	void Awake()
	{
		// Caches the SpriteRenderer, which is tinted instead of animated when no Animator is
		// assigned.
		m_spriteRenderer = GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Every Play*Anim method clears the other animator bools, so at most one is set. Without an
	/// Animator, each one tints the sprite instead.
	/// </summary>
	void PlayRoamAnim()
	{
		if (m_animator != null)
		{
			m_animator.SetBool("Roam", true);
			m_animator.SetBool("EatPuke", false);
			m_animator.SetBool("Panic", false);
			m_animator.SetBool("Puke", false);
			m_animator.SetBool("Dead", false);
			// Animator speed follows movement speed; m_speed 2 plays at normal rate.
			m_animator.speed = m_speed * 0.5f;
		}
		else if (m_spriteRenderer != null)
		{
			m_spriteRenderer.color = Color.white;
		}
	}

	void PlayEatPukeAnim()
	{
		m_pukeSource.clip = Audiotec.DogEating;
		m_pukeSource.Play();

		if (m_animator != null)
		{
			m_animator.SetBool("Roam", false);
			m_animator.SetBool("EatPuke", true);
			m_animator.SetBool("Panic", false);
			m_animator.SetBool("Puke", false);
			m_animator.SetBool("Dead", false);
			m_animator.speed = 1.0f;
		}
		else if (m_spriteRenderer != null)
		{
			m_spriteRenderer.color = Color.cyan;
		}
	}

	/// <summary>
	/// Sets no flag, so GonnaPuke shows with every bool cleared, slowed to m_speed * 0.2.
	/// </summary>
	void PlayGonnaPukeAnim()
	{
		if (m_animator != null)
		{
			m_animator.SetBool("Roam", false);
			m_animator.SetBool("EatPuke", false);
			m_animator.SetBool("Panic", false);
			m_animator.SetBool("Puke", false);
			m_animator.SetBool("Dead", false);
			m_animator.speed = m_speed * 0.2f;
		}
		else if (m_spriteRenderer != null)
		{
			m_spriteRenderer.color = Color.green;
		}
	}

	void PlayPukeAnim()
	{
		m_pukeSource.clip = Audiotec.Puking;
		m_pukeSource.Play();
		// Starts the Puking clip and plays a one-shot chosen by m_enemyType on top of it.
		m_pukeSource.PlayOneShot(Audiotec.GetPukeSound(m_enemyType));

		if (m_animator != null)
		{
			m_animator.SetBool("Roam", false);
			m_animator.SetBool("EatPuke", false);
			m_animator.SetBool("Panic", false);
			m_animator.SetBool("Puke", true);
			m_animator.SetBool("Dead", false);
			m_animator.speed = 1.0f;
		}
		else if (m_spriteRenderer != null)
		{
			m_spriteRenderer.color = Color.yellow;
		}
	}

	void PlayPanicAnim()
	{
		m_pukeSource.PlayOneShot(Audiotec.GetPanicSound(m_enemyType));

		if (m_animator != null)
		{
			m_animator.SetBool("Roam", false);
			m_animator.SetBool("EatPuke", false);
			m_animator.SetBool("Panic", true);
			m_animator.SetBool("Puke", false);
			m_animator.SetBool("Dead", false);
			m_animator.speed = m_speed;
		}
		else if (m_spriteRenderer != null)
		{
			m_spriteRenderer.color = Color.magenta;
		}
	}

	void PlayDeadAnim()
	{
		// Silences any eating or puking clip still playing.
		m_pukeSource.Stop();

		if (m_animator != null)
		{
			m_animator.SetBool("Roam", false);
			m_animator.SetBool("EatPuke", false);
			m_animator.SetBool("Panic", false);
			m_animator.SetBool("Puke", false);
			m_animator.SetBool("Dead", true);
			m_animator.speed = 1.0f;
		}
		else if (m_spriteRenderer != null)
		{
			m_spriteRenderer.color = Color.red;
		}
	}

	/// <summary>
	/// A rest reuses the Roam flag; it differs from PlayRoamAnim only in its fixed animator speed
	/// of 1.
	/// </summary>
	void PlayIdleAnim()
    {
		if (m_animator != null)
		{
			m_animator.SetBool("Roam", true);
			m_animator.SetBool("EatPuke", false);
			m_animator.SetBool("Panic", false);
			m_animator.SetBool("Puke", false);
			m_animator.SetBool("Dead", false);
			m_animator.speed = 1.0f;
		}
		else if (m_spriteRenderer != null)
		{
			m_spriteRenderer.color = Color.white;
		}
	}

	/// <summary>
	/// Chasing also uses the Roam flag, at the full m_speed.
	/// </summary>
	void PlayGoToPlayerAnim()
    {
		if (m_animator != null)
		{
			m_animator.SetBool("Roam", true);
			m_animator.SetBool("EatPuke", false);
			m_animator.SetBool("Panic", false);
			m_animator.SetBool("Puke", false);
			m_animator.SetBool("Dead", false);
			m_animator.speed = m_speed;
		}
		else if (m_spriteRenderer != null)
		{
			m_spriteRenderer.color = Color.red;
		}
	}

	void PlayCatchPlayerAnim()
    {
		if (m_animator != null)
		{
			m_animator.SetBool("Roam", false);
			m_animator.SetBool("EatPuke", false);
			m_animator.SetBool("Panic", false);
			m_animator.SetBool("Puke", false);
			m_animator.SetBool("Dead", false);
			m_animator.speed = 1.0f;
		}
		else if (m_spriteRenderer != null)
		{
			m_spriteRenderer.color = Color.magenta;
		}
	}
}
