using System.IO;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PukeGame : MonoBehaviour
{
	enum GameState
	{
		EntryName,
		Login,
		MainMenu,
		BeginPlay,
		Playing,
		End,
		ReturnToMenu,
		Error,
	}

	enum MusicState
	{
		FadeIn,
		Playing,
		FadeOut,
		Stopped,
	}

	static PukeGame s_instance;

	[SerializeField]
	GameObject m_loadingPanel;

	[SerializeField]
	GameObject m_enterNamePanel;

	[SerializeField]
	GameObject m_errorPanel;

	[SerializeField]
	GameObject m_endOfPlayPanel;

	[SerializeField]
	GameObject m_leaderboardPanel;

	[SerializeField]
	InputField m_nameInputField;

	[SerializeField]
	AudioSource m_music;

	[SerializeField]
	AudioSource m_ui;

	[SerializeField]
	AudioClip m_musicMenu;

	[SerializeField]
	AudioClip m_musicInGame;

	[SerializeField]
	Upgrade m_upgrade;

	[SerializeField]
	AudioClip[] m_pukeSounds;

	[SerializeField]
	Text[] m_leaderboardRanks;

	[SerializeField]
	Audiotec m_audiotec;

	GameState			m_gameState = GameState.MainMenu;
	MusicState			m_musicState;
	string				m_mapToLoad = string.Empty;
	AsyncOperation		m_loadingMap;
	string				m_playerDataFolder;
	string				m_playerName;

	bool				m_isConnected;

	//----------------------------------------------------------------------
	// Public interface.
	//----------------------------------------------------------------------
	static public PukeGame Get()
	{
		return s_instance;
	}

	public Upgrade Upgrade
	{
		get { return m_upgrade; }
	}

	public int Xp
	{
		get;
		set;
	}

	public bool IsPlaying
	{
		get { return m_gameState == GameState.Playing; }
	}

	public void SaveProgression()
	{
		WriteUserProfile();
	}

	public void ShowLoading()
	{
		m_loadingPanel.SetActive( true );
		m_leaderboardPanel.SetActive( false );
	}

	public void StartMusicInGame()
	{
		m_music.clip = m_musicInGame;
		m_music.volume = 0.5f;
		m_music.Play();
		m_musicState = MusicState.Playing;
		PlaySound( Audiotec.CountdownGo );
	}

	public void PlaySound( AudioClip _clip )
	{
		m_ui.PlayOneShot( _clip );
	}

	public void SubmitScore( int _score )
	{
		if( m_isConnected )
		{
			new LogEventRequest().SetEventKey( "SCORE_EVT" )
				.SetEventAttribute( "SCORE", _score )
				.SetEventAttribute( "NAME", m_playerName )
				.Send( ( _response ) =>
				{
					if( !_response.HasErrors )
					{
						Debug.Log( "Score Posted Successfully..." );
					}
					else
					{
						Debug.Log( "Error Posting Score..." );
					}
				} );
		}
	}

	public bool IsConnected
	{
		get { return m_isConnected; }
	}

	public AudioClip GetPukeSound()
	{
		return m_pukeSounds[ Random.Range( 0, m_pukeSounds.Length ) ];
	}

	//----------------------------------------------------------------------
	// Implementation.
	//----------------------------------------------------------------------
	void Start()
	{
		s_instance = this;

		DontDestroyOnLoad( gameObject );

		string localFolder = System.Environment.GetEnvironmentVariable( "LocalAppData" );
		m_playerDataFolder = Path.Combine( localFolder, "Puke2000" );

		string filePath = Path.Combine( m_playerDataFolder, "player.user" );
		if( File.Exists( filePath ) )
		{
			FileStream fs = File.Open( filePath, FileMode.Open );
			BinaryReader reader = new BinaryReader( fs );

			try
			{
				m_playerName = reader.ReadString();
				Xp = reader.ReadInt32();
				m_upgrade.ReadProgression( reader );
			}
			finally
			{
				reader.Close();
			}

			Connect();
		}
		else
		{
			m_enterNamePanel.SetActive( true );
			m_gameState = GameState.EntryName;
		}
	}

	void Update()
	{
		switch( m_musicState )
		{
		case MusicState.FadeIn:
			break;
		case MusicState.Playing:
			break;
		case MusicState.FadeOut:
			m_music.volume -= 1f * Time.deltaTime;
			if( m_music.volume <= 0 )
			{
				m_musicState = MusicState.Stopped;
				m_music.Stop();
			}
			break;
		}

		switch( m_gameState )
		{
		case GameState.Login:
			break;

		case GameState.MainMenu:
			if( !m_music.isPlaying )
			{
				m_music.clip = m_musicMenu;
				m_music.Play();
				m_musicState = MusicState.Playing;
			}
			break;

		case GameState.BeginPlay:
			if( m_loadingMap.isDone && !m_ui.isPlaying )
			{
				BeginPlay();
			}
			break;

		case GameState.Playing:
			break;

		case GameState.End:
			break;

		case GameState.ReturnToMenu:
			if( m_loadingMap.isDone )
			{
				m_loadingPanel.SetActive( false );
				m_leaderboardPanel.SetActive( false );
				m_music.Stop();
				m_music.clip = m_musicMenu;
				m_music.Play();
				m_musicState = MusicState.Playing;
				m_gameState = GameState.MainMenu;
			}
			break;

		case GameState.Error:
			if( Input.anyKeyDown )
			{
				m_nameInputField.text = string.Empty;
				m_errorPanel.SetActive( false );
				m_gameState = GameState.EntryName;
			}
			break;
		}
	}

	void BeginPlay()
	{
		m_loadingPanel.SetActive( false );
		m_loadingMap = null;
		m_gameState = GameState.Playing;
	}

	void Connect()
	{
		new AuthenticationRequest().SetUserName( m_playerName )
			.SetPassword( "test_password_123456" )
			.Send( ( _response ) =>
			{
				if( !_response.HasErrors )
				{
					m_isConnected = true;
					UpdateLeaderBoard();
				}
				else
				{
					Debug.Log( "Error Authenticating Player..." );
					m_isConnected = false;
				}
			} );
	}

	void UpdateLeaderBoard()
	{
		new LeaderboardDataRequest().SetLeaderboardShortCode( "HIGH_SCORE" )
			.SetEntryCount( 10 )
			.Send( ( _response ) =>
			{
				if( !_response.HasErrors )
				{
					int index = 0;
					foreach( var entry in _response.Data )
					{
						string userName = entry.UserName;
						string score = entry.JSONData[ "SCORE" ].ToString();
						m_leaderboardRanks[ index ].text = ( index + 1 ) + ". " + userName + " : " + score;
						index++;
					}
				}
				else
				{
					Debug.Log( "Error Retrieving Leaderboard Data..." );
				}
			} );
	}

	void RegisterUser()
	{
		new RegistrationRequest().SetDisplayName( m_playerName )
			.SetPassword( "test_password_123456" )
			.SetUserName( m_playerName )
			.Send( ( _response ) =>
			{
				if( !_response.HasErrors )
				{
					m_isConnected = true;
					WriteUserProfile();
					UpdateLeaderBoard();
				}
				else
				{
					WriteUserProfile();
					Connect();
				}
			} );
	}

	void WriteUserProfile()
	{
		string localFolder = System.Environment.GetEnvironmentVariable( "LocalAppData" );
		m_playerDataFolder = Path.Combine( localFolder, "Puke2000" );

		if( !Directory.Exists( m_playerDataFolder ) )
		{
			Directory.CreateDirectory( m_playerDataFolder );
		}

		string filePath = Path.Combine( m_playerDataFolder, "player.user" );
		FileStream fs = File.Open( filePath, FileMode.Create );
		BinaryWriter writer = new BinaryWriter( fs );

		writer.Write( m_playerName );
		writer.Write( Xp );
		m_upgrade.WriteProgression( writer );

		writer.Close();
	}

	public void OnStartGame( AudioClip _startGame )
	{
		m_leaderboardPanel.SetActive( false );
		m_loadingPanel.SetActive( true );
		m_ui.clip = _startGame;
		m_ui.Play();
		m_musicState = MusicState.FadeOut;
		m_loadingMap = SceneManager.LoadSceneAsync( "Game" );
		m_gameState = GameState.BeginPlay;
	}

	public void OnReturnToMenu()
	{
		m_endOfPlayPanel.SetActive( false );
		m_leaderboardPanel.SetActive( false );
		m_loadingPanel.SetActive( true );
		m_loadingMap = SceneManager.LoadSceneAsync( "MainMenu" );
		m_gameState = GameState.ReturnToMenu;
		m_musicState = MusicState.FadeOut;
	}

	public void EndPlay()
	{
		m_endOfPlayPanel.SetActive( true );
		m_leaderboardPanel.SetActive( true );
		m_gameState = GameState.End;
	}

	public void Restart()
	{
		m_endOfPlayPanel.SetActive( false );
		m_leaderboardPanel.SetActive( false );
		m_loadingMap = SceneManager.LoadSceneAsync( "Game" );
		m_gameState = GameState.BeginPlay;
	}

	public void OnQuitGame()
	{
		#if UNITY_EDITOR
		UnityEditor.EditorApplication.isPlaying = false;
		#else
		Application.Quit();
		#endif
	}

	//----------------------------------------------------------------------
	// Message callbacks.
	//----------------------------------------------------------------------
	public void OnEditNameEnd( InputField _inputField )
	{
		if( _inputField.text == string.Empty )
		{
			return;
		}

		Debug.Log( "OnEditEnd" );

		m_enterNamePanel.SetActive( false );
		m_playerName = _inputField.text;
		m_gameState = GameState.Login;
		RegisterUser();
	}
}
