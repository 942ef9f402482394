/*
 * Abstract base for characters that can puke, be healed, or be the player.
 */
using UnityEngine;

public abstract class Boomer : MonoBehaviour
{
	#region COMMON
	public abstract bool IsPuking { get; }

	public abstract void Heal();
	#endregion COMMON

	#region CACHE
	public abstract bool IsPlayer { get; }
	#endregion CACHE
}
