/*
 * Runs the game end to end through Host, whose text commands return a screen listing panels,
 * texts, sounds and the player, and checks the menu, sign-in, play rules, scoring and saving
 * against it. Each test gets a fresh temporary folder, set in the constructor as LocalAppData and
 * as the GameSparks data file, and UnityEngine.Random seeded with 1, so runs repeat. StartProgram
 * clears the PukeGame singleton before Host.Start, as a new launch would; calling it twice in one
 * test reuses the folder, so the second start reads what the first saved. Field reads private
 * fields by reflection and Scenes.Set writes them, which lets tests place people, force vomit
 * chances and hold people in place.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Each job through the scenes and commands of the start, as a player would run them.
public class GameTests
{
	/// <summary>
	/// xUnit builds a new GameTests for each test, so each test has its own empty folder.
	/// </summary>
	readonly string m_folder = Directory.CreateTempSubdirectory().FullName;

	/// <summary>
	/// Must run before the program starts, so the profile lands in m_folder/Puke2000/player.user,
	/// where WriteProfile writes it and the first-start test reads it.
	/// </summary>
	public GameTests()
	{
		Environment.SetEnvironmentVariable( "LocalAppData", m_folder );
		Environment.SetEnvironmentVariable( "GAMESPARKS_DATA", Path.Combine( m_folder, "gamesparks.json" ) );
		UnityEngine.Random.InitState( 1 );
	}

	// A new process would begin with no PukeGame.
	static void NewProcess()
	{
		// If s_instance is renamed, GetField returns null and this line throws.
		typeof( PukeGame ).GetField( "s_instance", BindingFlags.NonPublic | BindingFlags.Static ).SetValue( null, null );
	}

	/// <summary>
	/// Because the singleton is cleared first, each call acts as a fresh launch over the files
	/// already in m_folder.
	/// </summary>
	static void StartProgram()
	{
		NewProcess();
		Host.Start();
	}

	/// <summary>
	/// Sends the commands in order and returns only the last screen, or null when given none. The
	/// tests use name, start, wait and play with seconds, over, click, quit, restart, menu, and the
	/// empty string to read the screen.
	/// </summary>
	static string Do( params string[] _commands )
	{
		string screen = null;
		foreach( string command in _commands )
		{
			screen = Host.Command( command );
		}
		return screen;
	}

	static object Field( object _target, string _name )
	{
		// Finds only fields declared on the runtime type or visible from it: a private field of a
		// base class is not found, and the call then throws.
		return _target.GetType().GetField( _name, BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( _target );
	}

	/// <summary>
	/// Looked up again on each read, so after restart it gives the new Player.
	/// </summary>
	static Player Player { get { return Object.FindObjectOfType<Player>(); } }

	static Enemy[] Enemies( string _type )
	{
		// The GameObject name serves as the type here: Basic, Fat, Kid or Chien.
		return Object.FindObjectsOfType<Enemy>().Where( e => e.gameObject.name == _type ).ToArray();
	}

	/// <summary>
	/// The tests read a person's state through this colour; green, for instance, marks someone
	/// caught by vomit in the spawn test.
	/// </summary>
	static Color Colour( Enemy _enemy ) { return _enemy.GetComponent<SpriteRenderer>().color; }

	// Everyone far from the player and from each other, standing still, but those the test places.
	static void ClearAround()
	{
		Enemy[] enemies = Object.FindObjectsOfType<Enemy>();
		for( int i = 0; i < enemies.Length; i++ )
		{
			// Example: the third enemy (i = 2) goes to (120, 100), 10 units from its neighbours
			// and about 100 from the player, who starts at the origin.
			enemies[ i ].transform.position = new Vector3( 100 + 10 * i, 100, 0 );
			// Scenes.Set takes name and value pairs. An action of 100 seconds is longer than any
			// test waits in all.
			Scenes.Set( enemies[ i ], "m_velocity", Vector2.zero, "m_actionDuration", 100f, "m_timeInState", 0f );
		}
	}

	static Vector3 Zone( Boomer _boomer )
	{
		// Works for Player and Enemy alike, as both are passed here. Tests move people onto this
		// point to put them in that one's vomit.
		return ( (Collider2D)Field( _boomer, "m_pukeZone" ) ).transform.position;
	}

	void WriteProfile( params int[] _levels )
	{
		// The layout is a name, an int (0 here), the level count and one int per level. The levels
		// follow Upgrade.Category order, as UpgradeTests reads them back, so WriteProfile(0, 0, 0,
		// 1, 0, 0, 2) gives MoreVomit level 1 and Speed level 2.
		Directory.CreateDirectory( Path.Combine( m_folder, "Puke2000" ) );
		using var writer = new BinaryWriter( File.Create( Path.Combine( m_folder, "Puke2000", "player.user" ) ) );
		// Tests that write a profile go straight to start with no name command.
		writer.Write( "bob" );
		writer.Write( 0 );
		writer.Write( _levels.Length );
		Array.ForEach( _levels, writer.Write );
	}

	// A registered player's program, started and playing past the countdown.
	static void Playing()
	{
		// From start, the player runs only after 4.1 s (see the countdown test); 4.5 s leaves some
		// margin.
		StartProgram();
		Do( "name bob", "start", "wait 4.5" );
		Assert.True( Player.IsPlaying );
	}

	static void Register( string _name, string _password, int _score )
	{
		// Puts a user and a score into the GameSparks data with no game running, so that
		// Register("amy", "secret", 50) later shows up as "1. amy : 50".
		new RegistrationRequest().SetUserName( _name ).SetPassword( _password ).Send( r => Assert.False( r.HasErrors ) );
		new LogEventRequest().SetEventKey( "SCORE_EVT" ).SetEventAttribute( "SCORE", _score ).Send( r => Assert.False( r.HasErrors ) );
	}

	/// <summary>
	/// Loads MainMenu frame by frame without Host.Start. HidePanel covers the first frame and is
	/// gone after the second, once Boot has made PukeGame; coming back from a game, it must not
	/// show at all.
	/// </summary>
	[Fact]
	public void StartScreenHidesOnceBootHasLoadedOrAtOnceComingBack()
	{
		NewProcess();
		Engine.Reset();
		Scenes.Register();
		SceneManager.LoadSceneAsync( "MainMenu" );
		Engine.Step( Host.FrameTime );
		Assert.NotNull( GameObject.Find( "HidePanel" ) );
		Engine.Step( Host.FrameTime );
		Assert.Null( GameObject.Find( "HidePanel" ) );
		Assert.NotNull( PukeGame.Get() );
		Assert.NotNull( Object.FindObjectOfType<Boot>() );

		Do( "name bob", "start", "wait 1" );
		PukeGame.Get().OnReturnToMenu();
		Host.Run( Host.FrameTime );
		Assert.Null( GameObject.Find( "HidePanel" ) );
		// The menu comes back with its Boot, yet only one PukeGame may remain.
		Assert.Single( Object.FindObjectsOfType<PukeGame>() );
	}

	/// <summary>
	/// With no profile, the program asks for a name. Entering one registers it, signs in, fetches
	/// the list (amy was put in beforehand) and writes the profile.
	/// </summary>
	[Fact]
	public void FirstStartAsksANameThenRegistersWritesTheProfileAndFillsTheLeaderboard()
	{
		Register( "amy", "secret", 50 );
		StartProgram();
		Assert.Contains( "panels: EnterNamePanel", Do( "name" ) );
		string screen = Do( "name bob" );
		Assert.DoesNotContain( "EnterNamePanel", screen );
		Assert.Contains( "1. amy : 50", screen );
		Assert.True( PukeGame.Get().IsConnected );
		using var reader = new BinaryReader( File.OpenRead( Path.Combine( m_folder, "Puke2000", "player.user" ) ) );
		// Compares the name, the int after it and the count of seven levels; the levels themselves
		// are not read.
		Assert.Equal( ( "bob", 0, 7 ), ( reader.ReadString(), reader.ReadInt32(), reader.ReadInt32() ) );
	}

	/// <summary>
	/// The program signs in with the password registered for bob here and fails with the one given
	/// to eve.
	/// </summary>
	[Fact]
	public void ANameAlreadyRegisteredSignsIn()
	{
		Register( "bob", "test_password_123456", 40 );
		StartProgram();
		Assert.Contains( "1. bob : 40", Do( "name bob" ) );
		Assert.True( PukeGame.Get().IsConnected );
		Assert.True( File.Exists( Path.Combine( m_folder, "Puke2000", "player.user" ) ) );

		Register( "eve", "other", 10 );
		// With the profile gone, the next start asks for a name again.
		File.Delete( Path.Combine( m_folder, "Puke2000", "player.user" ) );
		StartProgram();
		Do( "name eve" );
		Assert.False( PukeGame.Get().IsConnected );
	}

	/// <summary>
	/// Of bob's scores 30 and 20, only his best, 30, is listed. After amy adds 50, a start with the
	/// saved profile shows the list, best first, with no command.
	/// </summary>
	[Fact]
	public void LaterStartsSignInAndListTheBestScores()
	{
		StartProgram();
		Do( "name bob" );
		PukeGame.Get().SubmitScore( 30 );
		PukeGame.Get().SubmitScore( 20 );
		Register( "amy", "secret", 50 );
		StartProgram();
		// Only the first two lines, panels and texts, are compared.
		Assert.Equal( "panels: LeaderboardPanel\ntexts: 1. amy : 50 | 2. bob : 30", string.Join( "\n", Do( "" ).Split( '\n' ).Take( 2 ) ) );
		Assert.True( PukeGame.Get().IsConnected );
	}

	/// <summary>
	/// With a profile saved, the menu comes up at once with its music.
	/// </summary>
	[Fact]
	public void MenuPlaysItsMusicAndButtonSoundsAndQuits()
	{
		WriteProfile( 0, 0, 0, 0, 0, 0, 0 );
		StartProgram();
		Assert.Contains( "sounds: musicMenu", Do( "" ) );
		// The pattern accepts either hover clip, since either may play.
		Assert.Matches( "sounds: uiButtonOver[12]$", Do( "over" ) );
		Assert.EndsWith( "sounds: uiButtonClick", Do( "click" ) );
		Assert.Equal( "quit", Do( "quit" ) );
		Assert.True( Host.HasQuit );
	}

	/// <summary>
	/// The start command shows LoadingPanel, plays the start sound and builds the Player at once.
	/// Play begins between 0.5 and 1.1 s later.
	/// </summary>
	[Fact]
	public void StartingLoadsTheGameOnceTheStartSoundHasEnded()
	{
		StartProgram();
		Do( "name bob" );
		string screen = Do( "start" );
		Assert.Contains( "panels: LoadingPanel", screen );
		Assert.Contains( "uiStartGame", screen );
		Assert.NotNull( Player );
		Do( "wait 0.5" );
		Assert.False( PukeGame.Get().IsPlaying );
		// The last argument is the number of decimal places, so any volume that rounds to 0.5
		// passes.
		Assert.Equal( 0.5f, ( (AudioSource)Field( PukeGame.Get(), "m_music" ) ).volume, 1 );
		// An empty panels line means the loading panel is gone.
		Assert.StartsWith( "panels: \n", Do( "wait 0.6" ) );
		Assert.True( PukeGame.Get().IsPlaying );
	}

	/// <summary>
	/// Counting from start, the timings are as follows. At 1.1 s the screen shows 3, and at 2.1 s
	/// the second count sound plays. At 3.1 s it shows 1, with the player still waiting. At 4.1 s
	/// the number is gone, the player runs at the origin, and the in-game music starts with the go
	/// sound.
	/// </summary>
	[Fact]
	public void CountdownThenThePlayerRunsWithTheInGameMusic()
	{
		StartProgram();
		Do( "name bob", "start", "wait 1.1" );
		Assert.Contains( "texts: score: 0 | 3\n", Do( "" ) );
		Assert.Contains( "uiCountdown2", Do( "wait 1" ) );
		Assert.Contains( "texts: score: 0 | 1\n", Do( "wait 1" ) );
		Assert.False( Player.IsPlaying );
		string screen = Do( "wait 1" );
		Assert.Contains( "texts: score: 0\nplayer: (0.0, 0.0) Run", screen );
		Assert.Contains( "musicInGame, uiCountdownGo", screen );
	}

	/// <summary>
	/// Holding the puke input keeps the player from vomiting; once it is released, vomiting starts
	/// within 1.1 s. With no upgrades, 1 s of right takes the player from 0 to 4.9, and the gauge
	/// runs out within 4.5 s.
	/// </summary>
	[Fact]
	public void ThePlayerMovesHoldsInThenVomitsUntilTheGaugeIsEmpty()
	{
		Playing();
		ClearAround();
		Do( "play 1 puke right" );
		Assert.Equal( 4.9f, Player.transform.position.x, 2 );
		// A short left press turns the player while puke is still held, so the zone ends up on the
		// left.
		Do( "play 0.1 puke left", "play 1 puke" );
		Assert.True( Zone( Player ).x < Player.transform.position.x );
		Assert.False( Player.IsPuking );
		Do( "wait 1.1" );
		Assert.True( Player.IsPuking && ( (Collider2D)Field( Player, "m_pukeZone" ) ).enabled );
		Vector3 position = Player.transform.position;
		// Without the upgrades the next test writes, input neither moves a vomiting player nor
		// stops the vomiting.
		Do( "play 1 puke up" );
		Assert.True( Player.IsPuking );
		Assert.Equal( position, Player.transform.position );
		Assert.Contains( "Dead", Do( "wait 4.5" ) );
	}

	/// <summary>
	/// The profile sets the fifth level to 1 and the sixth to 2. Puke then holds a vomiting player
	/// in again, but for less than 2.5 s. The player also moves more than 2 units left in 0.5 s
	/// while vomiting, and the zone follows.
	/// </summary>
	[Fact]
	public void HoldVomitHoldsInAgainAndAccrobatVomitMovesWhileVomiting()
	{
		WriteProfile( 0, 0, 0, 0, 1, 2, 0 );
		Playing();
		ClearAround();
		Do( "wait 1.1" );
		Assert.True( Player.IsPuking );
		Do( "play 0.1 puke" );
		Assert.False( Player.IsPuking );
		Do( "play 2.5 puke" );
		Assert.True( Player.IsPuking );
		float x = Player.transform.position.x;
		Do( "play 0.5 left" );
		Assert.True( Player.IsPuking );
		Assert.True( Player.transform.position.x < x - 2 );
		Assert.True( Zone( Player ).x < Player.transform.position.x );
	}

	/// <summary>
	/// With Random seeded at 1, the start spawns 14 Basic, 6 Fat, 8 Kid and 1 Chien. A person with
	/// m_pukeChances 1 caught in vomit turns green by 1.1 s and vomits by 3.1 s, while one with 0
	/// panics instead. Vomit spreads from person to person, and the vomiter is dead 3 s later.
	/// </summary>
	[Fact]
	public void PeopleSpawnByTheRulesCatchVomitThenVomitOrPanicAndTurnAtWalls()
	{
		Playing();
		Assert.Equal( new[] { 14, 6, 8, 1 }, new[] { "Basic", "Fat", "Kid", "Chien" }.Select( t => Enemies( t ).Length ) );
		ClearAround();
		Enemy first = Enemies( "Basic" )[ 0 ], second = Enemies( "Basic" )[ 1 ], panicking = Enemies( "Kid" )[ 0 ], walker = Enemies( "Fat" )[ 0 ];
		Scenes.Set( first, "m_pukeChances", 1f );
		Scenes.Set( second, "m_pukeChances", 1f );
		Scenes.Set( panicking, "m_pukeChances", 0f );
		first.transform.position = Zone( Player );
		panicking.transform.position = Zone( Player );
		Do( "wait 1.1" );
		Assert.Equal( Color.green, Colour( first ) );
		Do( "wait 2" );
		Assert.True( first.IsPuking );
		Assert.Equal( Color.magenta, Colour( panicking ) );
		second.transform.position = Zone( first );
		Do( "wait 0.1" );
		Assert.Equal( Color.green, Colour( second ) );
		Do( "wait 3" );
		Assert.True( first.IsDead );

		// The walker starts half a unit left of LevelWidth / 2 with velocity (1, 0). A negative x
		// velocity 0.3 s later shows that it turned.
		walker.transform.position = new Vector3( Scenes.LevelWidth / 2 - 0.5f, 0, 0 );
		Scenes.Set( walker, "m_velocity", new Vector2( 1, 0 ) );
		Do( "wait 0.3" );
		Assert.True( ( (Vector2)Field( walker, "m_velocity" ) ).x < 0 );
	}

	/// <summary>
	/// A Basic person vomiting raises the score to 10. With the dog in that vomit, the score falls
	/// back to 0. After the player holds in for 3 s, the dog catches the player.
	/// </summary>
	[Fact]
	public void TheDogEatsVomitHealingThePersonAndCatchesThePlayer()
	{
		Playing();
		ClearAround();
		Enemy person = Enemies( "Basic" )[ 0 ], dog = Enemies( "Chien" )[ 0 ];
		person.transform.position = Player.transform.position + new Vector3( 0, 1, 0 );
		person.Puke( true );
		Assert.Contains( "score: 10", Do( "wait 0.1" ) );
		dog.transform.position = Zone( person );
		Assert.Contains( "score: 0", Do( "wait 0.1" ) );
		// Near the player, the dog eats before it hunts.
		Assert.Equal( Color.cyan, Colour( dog ) );
		Assert.Equal( Color.magenta, Colour( person ) );

		Do( "play 3 puke" );
		Assert.True( Player.IsDead );
		Assert.Equal( Color.magenta, Colour( dog ) );
	}

	[Fact]
	public void TheDogHealsAVomitingPlayerWhoHoldsInWithPukesLeftElseDies()
	{
		WriteProfile( 0, 0, 0, 0, 1, 0, 0 );
		Playing();
		ClearAround();
		Enemy dog = Enemies( "Chien" )[ 0 ];
		Do( "wait 1.1" );
		dog.transform.position = Zone( Player );
		Do( "wait 0.02" );
		Assert.True( Player.IsPlaying && !Player.IsPuking );
		dog.transform.position = new Vector3( -100, -100, 0 );
		Do( "wait 2.1" );
		Assert.True( Player.IsPuking );
		dog.transform.position = Zone( Player );
		Do( "wait 0.02" );
		Assert.True( Player.IsDead );
	}

	/// <summary>
	/// Basic counts 10 and Fat 20, so both together give 30, and healing the Fat one leaves 10.
	/// </summary>
	[Fact]
	public void EachVomitingPersonAddsItsScoreAndEachHealTakesItOff()
	{
		Playing();
		ClearAround();
		Enemies( "Basic" )[ 0 ].Puke( true );
		Enemies( "Fat" )[ 0 ].Puke( true );
		Assert.Contains( "texts: score: 30", Do( "wait 0.1" ) );
		Enemies( "Fat" )[ 0 ].Heal();
		Assert.Contains( "texts: score: 10", Do( "wait 0.1" ) );
	}

	/// <summary>
	/// A Fat person caught but not yet vomiting delays the end, so just after GameOver there is no
	/// EndOfPlayPanel. Within 6 s that person vomits, which adds 20, and the run ends.
	/// </summary>
	[Fact]
	public void TheRunEndsOnlyOnceNobodyIsAboutToVomitThenTheScoreIsSubmitted()
	{
		Playing();
		ClearAround();
		Enemy person = Enemies( "Fat" )[ 0 ];
		Scenes.Set( person, "m_pukeChances", 1f );
		person.transform.position = Zone( Player );
		Do( "wait 1.1" );
		Assert.Equal( Color.green, Colour( person ) );
		Player.GameOver();
		Assert.Null( GameObject.Find( "EndOfPlayPanel" ) );
		Assert.Contains( "panels: LeaderboardPanel, EndOfPlayPanel\ntexts: score: 20", Do( "wait 6" ) );
		// Single() fails unless this is the only entry, and 20L is needed because the boxed number
		// must be a long to compare equal.
		new LeaderboardDataRequest().SetLeaderboardShortCode( "HIGH_SCORE" ).SetEntryCount( 10 ).Send( r => Assert.Equal( 20L, r.Data.Single().JSONData[ "SCORE" ] ) );
	}

	/// <summary>
	/// After restart the new Player plays 3.1 s later. Menu from an ended run clears the panels,
	/// plays the menu music and brings back the menu's Boot.
	/// </summary>
	[Fact]
	public void RestartPlaysAgainAndMenuGoesBackToTheMainMenu()
	{
		Playing();
		Player first = Player;
		first.GameOver();
		Do( "restart", "wait 3.1" );
		Assert.NotSame( first, Player );
		Assert.True( Player.IsPlaying );
		Player.GameOver();
		string screen = Do( "menu" );
		Assert.StartsWith( "panels: \n", screen );
		Assert.EndsWith( "sounds: musicMenu", screen );
		Assert.NotNull( Object.FindObjectOfType<Boot>() );
	}

	/// <summary>
	/// Xp is saved and read back by the next start from the same folder. The profile's levels give
	/// 7 s before vomiting, an 800-wide gauge, and 6.5 to 7 units in 1 s against 4.9 without Speed.
	/// </summary>
	[Fact]
	public void SavedUpgradeLevelsComeBackAndDriveThePlayerAndTheGauge()
	{
		WriteProfile( 0, 0, 0, 1, 0, 0, 2 );
		StartProgram();
		PukeGame.Get().Xp = 120;
		PukeGame.Get().SaveProgression();
		StartProgram();
		Assert.Equal( 120, PukeGame.Get().Xp );
		// The saved profile makes a name command unneeded.
		Do( "start", "wait 4.1" );
		Assert.Equal( 7f, Player.TimeBeforePuking );
		Assert.Equal( 800f, ( (UnityEngine.UI.Image)Field( Object.FindObjectOfType<HUD>(), "m_jauge" ) ).rectTransform.rect.width );
		ClearAround();
		Do( "play 1 puke right" );
		Assert.InRange( Player.transform.position.x, 6.5f, 7f );
	}

	/// <summary>
	/// At y = 3 with m_zOffset 0.5, z becomes 2.5 within 0.1 s, while the static one keeps its z.
	/// </summary>
	[Fact]
	public void DepthFollowsHeightEveryFrameUnlessStatic()
	{
		Playing();
		ClearAround();
		Enemy moving = Enemies( "Basic" )[ 0 ], still = Enemies( "Basic" )[ 1 ];
		Scenes.Set( moving.GetComponent<DepthSort>(), "m_zOffset", 0.5f );
		Scenes.Set( still.GetComponent<DepthSort>(), "m_isStatic", true );
		float z = still.transform.position.z;
		moving.transform.position = new Vector3( 0, 3, 0 );
		still.transform.position = new Vector3( 0, 3, z );
		Do( "wait 0.1" );
		Assert.Equal( 2.5f, moving.transform.position.z );
		Assert.Equal( z, still.transform.position.z );
	}

	/// <summary>
	/// Within 0.1 s the menu drops any selection that is not an InputField, so the name field keeps
	/// focus.
	/// </summary>
	[Fact]
	public void MenuDeselectsAllButAnInputField()
	{
		StartProgram();
		EventSystem.current.SetSelectedGameObject( Object.FindObjectOfType<UnityEngine.UI.InputField>().gameObject );
		Do( "wait 0.1" );
		Assert.NotNull( EventSystem.current.currentSelectedGameObject );
		EventSystem.current.SetSelectedGameObject( GameObject.Find( "LeaderboardPanel" ) );
		Do( "wait 0.1" );
		Assert.Null( EventSystem.current.currentSelectedGameObject );
	}

	/// <summary>
	/// The dog has no vomit or panic sound, and other types get one of two clips. Over 50 draws,
	/// DogEating gives exactly two distinct clips.
	/// </summary>
	[Fact]
	public void SoundBankGivesEachTypeItsClipsAndTheDogNone()
	{
		StartProgram();
		Assert.Null( Audiotec.GetPukeSound( Enemy.EnemyType.Chien ) );
		Assert.Null( Audiotec.GetPanicSound( Enemy.EnemyType.Chien ) );
		Assert.Matches( "^fatVomit[12]$", Audiotec.GetPukeSound( Enemy.EnemyType.Fat ).name );
		Assert.Matches( "^kidFlee[12]$", Audiotec.GetPanicSound( Enemy.EnemyType.Kid ).name );
		Assert.Equal( "uiCountdown1", Audiotec.Countdown1.name );
		Assert.Equal( 2, Enumerable.Range( 0, 50 ).Select( _ => Audiotec.DogEating.name ).Distinct().Count() );
	}

	/// <summary>
	/// Checks that IControlledTimer and IControlledWebSocket can be used wherever the GameSparks
	/// timer and socket interfaces are expected.
	/// </summary>
	[Fact]
	public void PlatformInterfacesExtendTheServiceStandInsInterfaces()
	{
		Assert.True( typeof( GameSparks.Platforms.IGameSparksTimer ).IsAssignableFrom( typeof( GameSparks.Platforms.IControlledTimer ) ) );
		// Pairs a seed with System.Random, so a given seed yields a different sequence from the
		// one Unity's own generator gives for it.
		Assert.True( typeof( GameSparks.Platforms.IGameSparksWebSocket ).IsAssignableFrom( typeof( GameSparks.Platforms.IControlledWebSocket ) ) );
	}
}
