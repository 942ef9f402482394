/*
 * Spawns enemies from prefab rules at random points in a rectangle of m_levelSize centered on the
 * world origin, parenting them to this object. It wires each enemy's events and Player, counts
 * enemies that are about to puke or puking, and forwards score changes to the PlayerController.
 * The game ends only after the player is dead and that count is back to zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour 
{
	[SerializeField]
	private PlayerController m_playerController = null;

	[SerializeField]
	private Player m_player = null;

	[System.Serializable]
	private struct EnemySpawningRule
	{
		public Enemy enemyPrefab;
		public int amount;
	}

	[SerializeField]
	private EnemySpawningRule[] m_enemySpawningRules = null;

	[SerializeField]
	private Vector2 m_levelSize = Vector2.zero;

	// Values
	private List<Enemy> m_enemies = null;
	/// <summary>
	/// Raised by each enemy's enter event and lowered by its exit event; the game end waits for
	/// zero.
	/// </summary>
	private int m_pukeTargets = 0;
	private bool m_isGameOver = false;

	void Start()
	{
		if (m_enemySpawningRules != null)
		{
			m_enemies = new List<Enemy>();
			for (int i = 0; i < m_enemySpawningRules.Length; ++i)
			{
				for (int j = 0; j < m_enemySpawningRules[i].amount; ++j)
				{
					// A range of -0.5 to 0.5 times the size spans the whole level; an x size of 20
					// gives -10 to 10.
					Vector3 position = new Vector2(Random.Range(-0.5f, 0.5f) * m_levelSize.x, Random.Range(-0.5f, 0.5f) * m_levelSize.y);

					Enemy enemy = Instantiate(m_enemySpawningRules[i].enemyPrefab, position, Quaternion.identity, transform);
					enemy.OnPukeTargetEnter += OnEnemyPukeTargetEnter;
					enemy.OnPukeTargetExit += OnEnemyPukeTargetExit;
					enemy.OnScoreIncrease += OnScoreIncrease;
					enemy.Player = m_player;

					m_enemies.Add(enemy);
				}
			}
		}

		// The player's death triggers a check too, since the count may already be zero.
		m_player.OnGameOver += CheckGameOver;
	}

	void OnEnemyPukeTargetEnter()
	{
		m_pukeTargets++;
	}

	void OnEnemyPukeTargetExit()
	{
		m_pukeTargets--;

		// Each exit may be the last one a dead player is waiting for.
		CheckGameOver();
	}

	void OnScoreIncrease(int value)
	{
		if (m_playerController != null)
		{
			m_playerController.IncreaseScore(value);
		}
	}

	void CheckGameOver()
	{
		// m_isGameOver latches, so the score is submitted and play ended once.
		if (!m_isGameOver && m_playerController != null && m_player.IsDead && m_pukeTargets == 0)
		{
			m_isGameOver = true;
			PukeGame.Get().SubmitScore(m_playerController.Score);
			PukeGame.Get().EndPlay();
		}
	}
}
