/*
 * The scenes "MainMenu", "Boot" and "Game" as code, in place of Unity's scene files: each makes
 * its GameObjects, adds the game's components and sets their serialized fields, as Unity's scene
 * loader would. Art is a blank placeholder: silent clips with a length, no sprites or animations.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each scene method only builds objects and sets fields. Engine.Step calls it when a load is due
/// and runs Awake on the new roots only after it returns, so every reference set here is in place
/// before any component wakes.
/// </summary>
public static class Scenes
{
	public const float LevelWidth = 16;
	public const float LevelHeight = 10;

	public static void Register()
	{
		Engine.RegisterScene( "MainMenu", MainMenu );
		Engine.RegisterScene( "Boot", Boot );
		Engine.RegisterScene( "Game", Game );
	}

	// Sets serialized fields by name, private ones included, as the scene loader does.
	public static void Set( object _target, params object[] _fieldsAndValues )
	{
		// The arguments alternate name and value, so an odd count runs past the end of the array.
		// A later pair for the same name overwrites an earlier one.
		for( int i = 0; i < _fieldsAndValues.Length; i += 2 )
		{
			FieldInfo field = null;
			// The search climbs from the object's own type through its bases, one declared level
			// at a time, because a lookup on a derived type does not return a base class's private
			// field. A name that no class in the chain declares ends in an exception once the
			// chain runs out.
			for( Type type = _target.GetType(); field == null; type = type.BaseType )
			{
				field = type.GetField( (string)_fieldsAndValues[ i ], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
			}
			field.SetValue( _target, _fieldsAndValues[ i + 1 ] );
		}
	}

	static GameObject Make( string _name, GameObject _parent, bool _active = true )
	{
		var made = new GameObject( _name );
		made.transform.parent = _parent?.transform;
		made.SetActive( _active );
		return made;
	}

	static AudioClip Clip( string _name, float _seconds = 1 )
	{
		// One sample per millisecond at 1000 Hz, so the clip's length reads back as the seconds
		// given: 60 gives 60000 samples and a length of 60.
		return AudioClip.Create( _name, (int)( _seconds * 1000 ), 1, 1000, false );
	}

	static void MainMenu()
	{
		GameObject boot = Make( "Boot", null );
		boot.AddComponent<AudioSource>();
		// HidePanel is active when made, and Host.Command accepts the menu's buttons only while it
		// finds none of its covering panels, HidePanel among them, active.
		Set( boot.AddComponent<Boot>(), "m_panelHide", Make( "HidePanel", null ) );
		GameObject events = Make( "EventSystem", null );
		events.AddComponent<EventSystem>();
		events.AddComponent<MenuFixe>();
	}

	static void Boot()
	{
		GameObject root = Make( "PukeGame", null );
		// The entry, loading, error and end panels start inactive, so GameObject.Find and
		// Host.Screen see none of them until the game shows them. The leaderboard starts visible.
		GameObject enterName = Make( "EnterNamePanel", root, false );
		GameObject leaderboard = Make( "LeaderboardPanel", root );
		AudioSource music = Make( "Music", root ).AddComponent<AudioSource>();
		music.loop = true;

		// Every clip of the sound bank is named after its field; arrays hold two.
		var audiotec = ScriptableObject.CreateInstance<Audiotec>();
		// Each non-public instance field is taken to be either a single clip or an array, and any
		// field not of type AudioClip gets the two-clip array. The first two characters of the
		// field name are dropped to name the clips.
		foreach( FieldInfo field in typeof( Audiotec ).GetFields( BindingFlags.Instance | BindingFlags.NonPublic ) )
		{
			string name = field.Name.Substring( 2 );
			Set( audiotec, field.Name, field.FieldType == typeof( AudioClip ) ? Clip( name ) : (object)new[] { Clip( name + "1" ), Clip( name + "2" ) } );
		}

		var upgrade = ScriptableObject.CreateInstance<Upgrade>();
		// The upgrade settings come from Upgrade.json beside the program, so a missing or
		// malformed file stops the scene from building.
		JsonUtility.FromJsonOverwrite( File.ReadAllText( Path.Combine( AppContext.BaseDirectory, "Upgrade.json" ) ), upgrade );

		Set( root.AddComponent<PukeGame>(),
			"m_loadingPanel", Make( "LoadingPanel", root, false ),
			"m_enterNamePanel", enterName,
			"m_errorPanel", Make( "ErrorPanel", root, false ),
			"m_endOfPlayPanel", Make( "EndOfPlayPanel", root, false ),
			"m_leaderboardPanel", leaderboard,
			"m_nameInputField", Make( "NameField", enterName ).AddComponent<InputField>(),
			"m_music", music,
			"m_ui", Make( "UI", root ).AddComponent<AudioSource>(),
			"m_musicMenu", Clip( "musicMenu", 60 ),
			"m_musicInGame", Clip( "musicInGame", 60 ),
			"m_upgrade", upgrade,
			"m_pukeSounds", new[] { Clip( "puke1" ), Clip( "puke2" ) },
			"m_leaderboardRanks", Enumerable.Range( 1, 10 ).Select( i => Make( "Rank" + i, leaderboard ).AddComponent<Text>() ).ToArray(),
			"m_audiotec", audiotec );
	}

	static void Game()
	{
		GameObject hudObject = Make( "HUD", null );
		HUD hud = hudObject.AddComponent<HUD>();
		Text score = Make( "Score", hudObject ).AddComponent<Text>();
		score.text = "score: 0";

		GameObject playerObject = Make( "Player", null );
		playerObject.AddComponent<BoxCollider2D>().size = new Vector2( 0.8f, 1.2f );
		Player player = playerObject.AddComponent<Player>();
		// The player and the HUD refer to each other, so both are made before either's fields are
		// set.
		Set( player,
			"m_rigidbody", playerObject.AddComponent<Rigidbody2D>(),
			"m_pukeParticleSystem", playerObject.AddComponent<ParticleSystem>(),
			"m_pukeZone", PukeZone( playerObject ),
			"m_audioSource", playerObject.AddComponent<AudioSource>(),
			"m_hud", hud,
			"m_animator", playerObject.AddComponent<Animator>() );

		Set( hud,
			"m_scoreText", score,
			"m_timerStart", Make( "Countdown", hudObject ).AddComponent<Text>(),
			"m_jauge", Make( "Gauge", hudObject ).AddComponent<Image>(),
			"m_jaugeTimer", Make( "GaugeTimer", hudObject ).AddComponent<Image>(),
			"m_jaugeBackground", Make( "GaugeBackground", hudObject ).AddComponent<Image>(),
			"m_player", player );

		PlayerController controller = Make( "PlayerController", null ).AddComponent<PlayerController>();
		Set( controller, "m_hud", hud );

		// The level spans 16 by 10 around the origin, with each wall one unit thick just outside
		// it. The top and bottom walls are 18 wide to close the corners: the top wall is centred
		// at y 5.5 and covers y 5 to 6 and x −9 to 9.
		Wall( 0, LevelHeight / 2 + 0.5f, LevelWidth + 2, 1 );
		Wall( 0, -LevelHeight / 2 - 0.5f, LevelWidth + 2, 1 );
		Wall( LevelWidth / 2 + 0.5f, 0, 1, LevelHeight + 2 );
		Wall( -LevelWidth / 2 - 0.5f, 0, 1, LevelHeight + 2 );

		// The rule type is a private class nested in EnemyManager, so it is created by reflection,
		// and Set reaches its fields the same way.
		Type ruleType = typeof( EnemyManager ).GetNestedType( "EnemySpawningRule", BindingFlags.NonPublic );
		Array rules = Array.CreateInstance( ruleType, 4 );
		object[][] settings =
		{
			new object[] { 14, "m_speedMin", 1f, "m_speedMax", 2f, "m_scoreValue", 10, "m_pukeChances", 0.7f },
			new object[] { 6, "m_speedMin", 0.5f, "m_speedMax", 1f, "m_scoreValue", 20, "m_pukeChances", 0.9f },
			new object[] { 8, "m_speedMin", 1.5f, "m_speedMax", 2.5f, "m_scoreValue", 5, "m_pukeChances", 0.5f },
			new object[] { 1, "m_speedMin", 2f, "m_speedMax", 2.5f, "m_scoreValue", 0, "m_isPukeEater", true, "m_eatPukeDuration", 2f,
				"m_isPlayerFollower", true, "m_followPlayerDistance", 3f, "m_isPlayerCatcher", true, "m_catchPlayerDistance", 0.8f },
		};
		// Row i of the settings becomes rule i, and its prefab gets enemy type i, so the rows
		// follow Enemy.EnemyType from 0 to 3.
		for( int i = 0; i < rules.Length; i++ )
		{
			object rule = Activator.CreateInstance( ruleType );
			// The first element of a row is the rule's amount, and the rest are name and value
			// pairs for the enemy. Row 0 thus asks for 14 enemies with speeds from 1 to 2 and a
			// score of 10.
			Set( rule, "enemyPrefab", EnemyPrefab( (Enemy.EnemyType)i, settings[ i ].Skip( 1 ).ToArray() ), "amount", settings[ i ][ 0 ] );
			rules.SetValue( rule, i );
		}

		Set( Make( "EnemyManager", null ).AddComponent<EnemyManager>(),
			"m_playerController", controller,
			"m_player", player,
			"m_enemySpawningRules", rules,
			"m_levelSize", new Vector2( LevelWidth, LevelHeight ) );
	}

	static void Wall( float _x, float _y, float _width, float _height )
	{
		GameObject wall = Make( "Wall", null );
		wall.layer = LayerMask.NameToLayer( "Wall" );
		wall.transform.position = new Vector3( _x, _y, 0 );
		wall.AddComponent<BoxCollider2D>().size = new Vector2( _width, _height );
	}

	// A disabled trigger in front of its owner, on the layer "Puke".
	static BoxCollider2D PukeZone( GameObject _owner )
	{
		GameObject zone = Make( "PukeZone", _owner );
		zone.layer = LayerMask.NameToLayer( "Puke" );
		// The zone sits 1.5 units along its owner's x axis, so it turns with the owner.
		zone.transform.localPosition = new Vector3( 1.5f, 0, 0 );
		BoxCollider2D collider = zone.AddComponent<BoxCollider2D>();
		collider.size = new Vector2( 2.5f, 2 );
		collider.isTrigger = true;
		// While disabled, the collider is left out of the physics step. As a child of its owner,
		// it never reports touching the owner itself.
		collider.enabled = false;
		return collider;
	}

	static Enemy EnemyPrefab( Enemy.EnemyType _type, object[] _settings )
	{
		GameObject prefab = Make( _type.ToString(), null );
		// Taken out of the roots, the prefab stays out of updates, searches and scene unloads;
		// only copies made with Instantiate enter the scene.
		Engine.MakePrefab( prefab );
		prefab.AddComponent<BoxCollider2D>().size = new Vector2( 0.8f, 1.2f );
		prefab.AddComponent<SpriteRenderer>();
		prefab.AddComponent<DepthSort>();
		Enemy enemy = prefab.AddComponent<Enemy>();
		Set( enemy,
			"m_enemyType", _type,
			"m_pukeSource", prefab.AddComponent<AudioSource>(),
			"m_pukeParticleSystem", prefab.AddComponent<ParticleSystem>(),
			"m_pukeZone", PukeZone( prefab ),
			"m_speedPanicMultiplier", 2f,
			"m_speedGonnaPukeMultiplier", 0.5f,
			"m_pukeDurationMin", 2f,
			"m_pukeDurationMax", 3f );
		// The per-type settings are applied after the shared defaults, so a row can override any
		// of them.
		Set( enemy, _settings );
		return enemy;
	}
}
