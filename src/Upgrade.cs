/*
 * Keeps one upgrade track per category. Each track is a list of levels, and each level has a cost
 * and a value. Only CurrentLevel is persisted. WriteProgression writes the setting count and then
 * one int per setting, in list order. ReadProgression reads them back in that same order.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

[CreateAssetMenu]
public class Upgrade : ScriptableObject
{
	/// <summary>
	/// Each member's integer value indexes m_upgrades directly, so the serialized list must hold
	/// one setting per category in this exact order.
	/// </summary>
	public enum Category
	{
		RadiusVomit,
		AngleVomit,
		Kuato,
		MoreVomit,
		HoldVomit,
		AccrobatVomit,
		Speed,
	}

	[System.Serializable]
	class Level
	{
		[SerializeField]
		int m_cost = 0;
		[SerializeField]
		float m_value = 0;

		public int Cost
		{
			get { return m_cost; }
		}

		public float Value
		{
			get { return m_value; }
		}
	}

	[System.Serializable]
	class Setting
	{
		[SerializeField]
		string m_name;
		[SerializeField]
		Category m_category;
		[SerializeField]
		List<Level> m_levels;

		public int CurrentLevel
		{
			get;
			set;
		}

		public int LevelCount
		{
			get { return m_levels.Count; }
		}

		public Level Level
		{
			get { return m_levels[ CurrentLevel ]; }
		}

		/// <summary>
		/// Requires CurrentLevel + 1 to be a valid index into m_levels.
		/// </summary>
		public Level NextLevel
		{
			get { return m_levels[ CurrentLevel + 1 ]; }
		}
	}

	[SerializeField]
	List<Setting> m_upgrades;

	public int GetLevel( Category _category )
	{
		return m_upgrades[ (int)_category ].CurrentLevel;
	}

	public float GetValue( Category _category )
	{
		return m_upgrades[ (int)_category ].Level.Value;
	}

	public int GetCost( Category _category )
	{
		return m_upgrades[ (int)_category ].NextLevel.Cost;
	}

	public bool IsMax( Category _category )
	{
		// A track counts as maxed at level 2, whatever number of levels it lists.
		return m_upgrades[ (int)_category ].CurrentLevel == 2;
	}

	public void ReadProgression( BinaryReader _reader )
	{
		// Levels stored for settings the asset no longer holds are skipped, and each level is kept
		// within its setting's levels.
		int count = _reader.ReadInt32();
		for( int i = 0; i < count; i++ )
		{
			int level = _reader.ReadInt32();
			if( i < m_upgrades.Count )
			{
				m_upgrades[ i ].CurrentLevel = Mathf.Clamp( level, 0, m_upgrades[ i ].LevelCount - 1 );
			}
		}
	}

	public void WriteProgression( BinaryWriter _writer )
	{
		_writer.Write( m_upgrades.Count );
		for( int i = 0; i < m_upgrades.Count; i++ )
		{
			_writer.Write( m_upgrades[ i ].CurrentLevel );
		}
	}
}
