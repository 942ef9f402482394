/*
 * Stand-in for the GameSparks SDK and its service, in one: the requests that the game sends are
 * answered in the process. Players and their best scores are kept in one JSON file, named by the
 * environment variable GAMESPARKS_DATA (gamesparks.json in the working folder when unset).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace GameSparks.Platforms
{
	public interface IGameSparksTimer
	{
	}

	public interface IGameSparksWebSocket
	{
	}
}

namespace GameSparks.Api.Responses
{
	public class GSResponse
	{
		public bool HasErrors { get; internal set; }
	}

	public class RegistrationResponse : GSResponse
	{
	}

	public class AuthenticationResponse : GSResponse
	{
	}

	public class LogEventResponse : GSResponse
	{
	}

	public class LeaderboardDataResponse : GSResponse
	{
		public List<LeaderboardData> Data { get; internal set; } = new List<LeaderboardData>();

		public class LeaderboardData
		{
			public string UserName { get; internal set; }
			public Dictionary<string, object> JSONData { get; internal set; }
		}
	}
}

namespace GameSparks.Api.Requests
{
	using GameSparks.Api.Responses;

	// The service: players by user name, each with a password and a best score.
	static class Service
	{
		internal class Player
		{
			public string Password;
			public long? Best;
		}

		// The player signed in by this process.
		internal static string s_signedIn;

		static string FilePath { get { return Environment.GetEnvironmentVariable( "GAMESPARKS_DATA" ) ?? "gamesparks.json"; } }

		internal static Dictionary<string, Player> Load()
		{
			return File.Exists( FilePath ) ? JsonConvert.DeserializeObject<Dictionary<string, Player>>( File.ReadAllText( FilePath ) ) : new Dictionary<string, Player>();
		}

		internal static void Save( Dictionary<string, Player> _players )
		{
			File.WriteAllText( FilePath, JsonConvert.SerializeObject( _players ) );
		}
	}

	public class RegistrationRequest
	{
		string m_userName;
		string m_password;

		/// <summary>
		/// The display name is dropped in this stub, unlike the SDK's request, which sends it to
		/// the service.
		/// </summary>
		public RegistrationRequest SetDisplayName( string _displayName ) { return this; }
		public RegistrationRequest SetUserName( string _userName ) { m_userName = _userName; return this; }
		public RegistrationRequest SetPassword( string _password ) { m_password = _password; return this; }

		// Registering signs the player in; a user name already taken fails.
		public void Send( Action<RegistrationResponse> _callback )
		{
			// The callback runs before Send returns, on the calling thread, unlike the SDK, which
			// calls it once the service has replied. The same holds for every request here.
			var players = Service.Load();
			bool taken = players.ContainsKey( m_userName );
			if( !taken )
			{
				players[ m_userName ] = new Service.Player { Password = m_password };
				Service.Save( players );
				Service.s_signedIn = m_userName;
			}
			_callback( new RegistrationResponse { HasErrors = taken } );
		}
	}

	public class AuthenticationRequest
	{
		string m_userName;
		string m_password;

		public AuthenticationRequest SetUserName( string _userName ) { m_userName = _userName; return this; }
		public AuthenticationRequest SetPassword( string _password ) { m_password = _password; return this; }

		public void Send( Action<AuthenticationResponse> _callback )
		{
			bool known = Service.Load().TryGetValue( m_userName, out Service.Player player ) && player.Password == m_password;
			Service.s_signedIn = known ? m_userName : null;
			_callback( new AuthenticationResponse { HasErrors = !known } );
		}
	}

	public class LogEventRequest
	{
		string m_eventKey;
		Dictionary<string, object> m_attributes = new Dictionary<string, object>();

		public LogEventRequest SetEventKey( string _eventKey ) { m_eventKey = _eventKey; return this; }
		public LogEventRequest SetEventAttribute( string _name, object _value ) { m_attributes[ _name ] = _value; return this; }

		// SCORE_EVT records SCORE for the signed-in player, keeping the best.
		public void Send( Action<LogEventResponse> _callback )
		{
			var players = Service.Load();
			bool valid = m_eventKey == "SCORE_EVT" && Service.s_signedIn != null && players.ContainsKey( Service.s_signedIn );
			if( valid )
			{
				Service.Player player = players[ Service.s_signedIn ];
				player.Best = Math.Max( player.Best ?? long.MinValue, Convert.ToInt64( m_attributes[ "SCORE" ] ) );
				Service.Save( players );
			}
			_callback( new LogEventResponse { HasErrors = !valid } );
		}
	}

	public class LeaderboardDataRequest
	{
		string m_shortCode;
		long m_entryCount;

		public LeaderboardDataRequest SetLeaderboardShortCode( string _shortCode ) { m_shortCode = _shortCode; return this; }
		public LeaderboardDataRequest SetEntryCount( long _entryCount ) { m_entryCount = _entryCount; return this; }

		// HIGH_SCORE: the best scores, highest first.
		public void Send( Action<LeaderboardDataResponse> _callback )
		{
			var response = new LeaderboardDataResponse { HasErrors = m_shortCode != "HIGH_SCORE" };
			if( !response.HasErrors )
			{
				response.Data = Service.Load().Where( p => p.Value.Best != null )
					.OrderByDescending( p => p.Value.Best ).Take( (int)m_entryCount )
					.Select( p => new LeaderboardDataResponse.LeaderboardData { UserName = p.Key, JSONData = new Dictionary<string, object> { { "SCORE", p.Value.Best.Value } } } )
					.ToList();
			}
			_callback( response );
		}
	}
}
