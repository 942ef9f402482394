/*
 * The start: plays the Unity player's part. It registers the scenes, loads "MainMenu", runs the
 * frames at a fixed step and takes a player's commands from standard input, one a line, printing
 * after each what the screen shows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
	public const float FrameTime = 0.02f;

	static readonly string[] s_coveringPanels = { "HidePanel", "LoadingPanel", "EnterNamePanel", "ErrorPanel", "EndOfPlayPanel" };
	static readonly string[] s_buttons = { "name", "start", "quit", "over", "click", "restart", "menu" };
	static readonly Dictionary<Color, string> s_colours = new Dictionary<Color, string>
	{
		{ Color.white, "white" }, { Color.cyan, "cyan" }, { Color.green, "green" },
		{ Color.yellow, "yellow" }, { Color.magenta, "magenta" }, { Color.red, "red" },
	};

	public static bool HasQuit { get; private set; }

	static Host()
	{
		Application.quitting += () => HasQuit = true;
	}

	static void Main()
	{
		Start();
		Console.WriteLine( Screen() );
		string line;
		while( !HasQuit && ( line = Console.ReadLine() ) != null )
		{
			Console.WriteLine( "> " + line );
			Console.WriteLine( Command( line ) );
		}
	}

	public static void Start()
	{
		HasQuit = false;
		Engine.Reset();
		Scenes.Register();
		SceneManager.LoadSceneAsync( "MainMenu" );
		Run( 0.1f );
	}

	// Runs the frames for the time given, holding the keys given.
	public static void Run( float _seconds, params string[] _keys )
	{
		for( int i = 0; i < Math.Round( _seconds / FrameTime ) && !HasQuit; i++ )
		{
			Engine.Step( FrameTime, _keys );
		}
	}

	public static string Command( string _line )
	{
		string[] words = _line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
		string command = words.FirstOrDefault();
		Boot boot = Object.FindObjectOfType<Boot>();
		bool menu = boot != null && !s_coveringPanels.Any( p => GameObject.Find( p ) != null );
		bool endOfPlay = GameObject.Find( "EndOfPlayPanel" ) != null;
		switch( command )
		{
		case "name" when GameObject.Find( "EnterNamePanel" ) != null:
			InputField field = Object.FindObjectOfType<InputField>();
			field.text = string.Join( " ", words.Skip( 1 ) );
			PukeGame.Get().OnEditNameEnd( field );
			break;
		case "start" when menu: boot.OnStartGame(); break;
		case "quit" when menu: boot.OnQuitGame(); break;
		case "over" when menu: boot.OnOver(); break;
		case "click" when menu: boot.OnClick(); break;
		case "restart" when endOfPlay: PukeGame.Get().Restart(); break;
		case "menu" when endOfPlay: PukeGame.Get().OnReturnToMenu(); break;
		case "wait" when words.Length == 2:
		case "play" when words.Length >= 2:
			Run( float.Parse( words[ 1 ], CultureInfo.InvariantCulture ), words.Skip( 2 ).ToArray() );
			return Screen();
		case null: return Screen();
		default:
			return ( s_buttons.Contains( command ) ? command + " is not on screen" : "unknown command: " + _line ) + "\n" + Screen();
		}
		// The rest of the frame in which the button was pressed.
		Run( FrameTime );
		return HasQuit ? "quit" : Screen();
	}

	// The active panels, the visible texts, the player, the enemies by colour and the sounds played since the last call.
	public static string Screen()
	{
		var lines = new List<string>
		{
			"panels: " + string.Join( ", ", Object.FindObjectsOfType<Transform>().Select( t => t.gameObject.name ).Where( n => n.EndsWith( "Panel" ) ) ),
			"texts: " + string.Join( " | ", Object.FindObjectsOfType<Text>().Select( t => t.text ).Where( t => t != string.Empty ) ),
		};
		Player player = Object.FindObjectOfType<Player>();
		if( player != null )
		{
			Animator animator = player.GetComponent<Animator>();
			lines.Add( "player: " + (Vector2)player.transform.position + " " + ( animator.GetBool( "Dead" ) ? "Dead" : animator.GetBool( "Run" ) ? "Run" : "Idle" ) );
			lines.Add( "enemies: " + string.Join( ", ", Object.FindObjectsOfType<SpriteRenderer>().GroupBy( r => s_colours[ r.color ] ).Select( g => g.Count() + " " + g.Key ) ) );
		}
		lines.Add( "sounds: " + string.Join( ", ", Engine.sounds ) );
		Engine.sounds.Clear();
		return string.Join( "\n", lines );
	}
}
