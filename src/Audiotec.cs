/*
 * Holds the game's sound effects in one asset and serves them through static accessors, using a
 * static reference that is set when the asset is enabled. Accessors backed by arrays pick a random
 * clip on every read, while single-clip accessors always return the same clip. Enemy-type lookups
 * map each type to its own array. The asset must be enabled before any accessor is read; otherwise
 * s_instance is null and every accessor throws a NullReferenceException.
 */
using UnityEngine;

using Random = UnityEngine.Random;

[CreateAssetMenu]
public class Audiotec : ScriptableObject
{
	/// <summary>
	/// Set by whichever instance was enabled last, so a later enabled copy replaces an earlier one.
	/// </summary>
	private static Audiotec s_instance = null;

	[SerializeField] private AudioClip[] m_vomitLoop;

	[Header("Basic")]
	[SerializeField] private AudioClip[] m_basicFlee;
	[SerializeField] private AudioClip[] m_basicPreVomit;
	[SerializeField] private AudioClip[] m_basicVomit;

	[Header("Fat")]
	[SerializeField] private AudioClip[] m_fatFlee;
	[SerializeField] private AudioClip[] m_fatPreVomit;
	[SerializeField] private AudioClip[] m_fatVomit;

	[Header("Kid")]
	[SerializeField] private AudioClip[] m_kidFlee;
	/// <summary>
	/// Kid has no pre-vomit clips, unlike Basic and Fat.
	/// </summary>
	[SerializeField] private AudioClip[] m_kidVomit;

	[Header("Dog")]
	[SerializeField] private AudioClip[] m_dogFootStep;
	[SerializeField] private AudioClip[] m_dogEatLoop;

	[Header("UI")]
	[SerializeField] private AudioClip m_uiBuyUpgrade;
	[SerializeField] private AudioClip m_uiCountdown1;
	[SerializeField] private AudioClip m_uiCountdown2;
	[SerializeField] private AudioClip m_uiCountdown3;
	[SerializeField] private AudioClip m_uiCountdownGo;
	[SerializeField] private AudioClip m_uiStartGame;
	[SerializeField] private AudioClip[] m_uiButtonOver;
	[SerializeField] private AudioClip m_uiButtonClick;

	[Header("Player")]
	[SerializeField] private AudioClip m_playerHoldVomit;
	[SerializeField] private AudioClip[] m_playerVomits;

	#region MONOBEHAVIOUR
	private void OnEnable()
	{
		s_instance = this;
	}

	public static AudioClip GetPukeSound(Enemy.EnemyType _enemyType)
	{
		switch (_enemyType)
		{
			case Enemy.EnemyType.Basic: return GetRandomClip(s_instance.m_basicVomit);
			case Enemy.EnemyType.Fat: return GetRandomClip(s_instance.m_fatVomit);
			case Enemy.EnemyType.Kid: return GetRandomClip(s_instance.m_kidVomit);

			// Enemy types without a case here return null, so callers must handle a missing clip.
			default: return null;
		}
	}

	public static AudioClip GetPanicSound(Enemy.EnemyType _enemyType)
	{
		switch (_enemyType)
		{
			case Enemy.EnemyType.Basic: return GetRandomClip(s_instance.m_basicFlee);
			case Enemy.EnemyType.Fat: return GetRandomClip(s_instance.m_fatFlee);
			case Enemy.EnemyType.Kid: return GetRandomClip(s_instance.m_kidFlee);

			default: return null;
		}
	}

	/// <summary>
	/// Each read picks a fresh random clip, so a caller that needs the same loop to stop or repeat
	/// must keep the returned clip.
	/// </summary>
	public static AudioClip Puking { get { return GetRandomClip(s_instance.m_vomitLoop); } }
	public static AudioClip DogEating { get { return GetRandomClip(s_instance.m_dogEatLoop); } }

	public static AudioClip BuyUpgrade { get { return s_instance.m_uiBuyUpgrade; } }
	public static AudioClip Countdown1 { get { return s_instance.m_uiCountdown1; } }
	public static AudioClip Countdown2 { get { return s_instance.m_uiCountdown2; } }
	public static AudioClip Countdown3 { get { return s_instance.m_uiCountdown3; } }
	public static AudioClip CountdownGo { get { return s_instance.m_uiCountdownGo; } }
	public static AudioClip StartGame { get { return s_instance.m_uiStartGame; } }
	public static AudioClip ButtonOver { get { return GetRandomClip(s_instance.m_uiButtonOver); } }
	public static AudioClip Click { get { return s_instance.m_uiButtonClick; } }

	public static AudioClip PlayerHoldVomit { get { return s_instance.m_playerHoldVomit; } }
	public static AudioClip PlayerVomit { get { return GetRandomClip(s_instance.m_playerVomits); } }

	/// <summary>
	/// The integer Random.Range excludes its upper bound, so a length of 3 yields index 0, 1 or 2.
	/// An empty array gives Range(0, 0), which is 0, and indexing then throws, so every array field
	/// needs at least one clip.
	/// </summary>
	private static AudioClip GetRandomClip(AudioClip[] _clips)
	{
		return _clips[Random.Range(0, _clips.Length)];
	}
	#endregion
}
