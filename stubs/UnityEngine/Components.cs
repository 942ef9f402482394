/*
 * Stand-in for the Unity engine's components (audio, animation, particles, sprites, 2D physics),
 * UI, event system, JSON, logging and attributes, written from what the game's scripts call; the
 * real engine cannot be had outside Unity. Nothing is drawn or heard: sounds played are listed in
 * Engine.sounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create( string _name, int _lengthSamples, int _channels, int _frequency, bool _stream )
		{
			return new AudioClip { name = _name, length = (float)_lengthSamples / _frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		float m_volume = 1;
		float m_startTime;
		bool m_playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get { return m_volume; } set { m_volume = Math.Clamp( value, 0, 1 ); } }
		public bool isPlaying { get { return m_playing && clip != null && ( loop || Time.time - m_startTime < clip.length ); } }

		public void Play()
		{
			m_playing = true;
			m_startTime = Time.time;
			PlayOneShot( clip );
		}

		public void Stop() { m_playing = false; }

		public void PlayOneShot( AudioClip _clip )
		{
			if( _clip != null )
			{
				Engine.sounds.Add( _clip.name );
			}
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

		public float speed { get; set; } = 1;

		public void SetBool( string _name, bool _value ) { m_bools[ _name ] = _value; }
		public bool GetBool( string _name ) { return m_bools.TryGetValue( _name, out bool value ) && value; }
	}

	public class ParticleSystem : Component
	{
		float m_duration = 5;

		public bool isPlaying { get; private set; }
		public MainModule main { get { return new MainModule { m_system = this }; } }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		public struct MainModule
		{
			internal ParticleSystem m_system;

			public float duration { get { return m_system.m_duration; } set { m_system.m_duration = value; } }
		}
	}

	public class SpriteRenderer : Component
	{
		public Color color { get; set; } = Color.white;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2( 1, 1 );
		public Vector2 offset { get; set; }

		internal bool Overlaps( BoxCollider2D _other )
		{
			Vector2 a = transform.position + transform.rotation * offset;
			Vector2 b = _other.transform.position + _other.transform.rotation * _other.offset;
			// The boxes are compared axis-aligned, with their sizes neither turned nor scaled,
			// unlike Unity's box colliders, which turn and scale with their transform.
			return Math.Abs( a.x - b.x ) * 2 < size.x + _other.size.x && Math.Abs( a.y - b.y ) * 2 < size.y + _other.size.y;
		}
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public static class LayerMask
	{
		// The project's layers.
		public static int NameToLayer( string _name )
		{
			// The layer numbers are fixed here, unlike Unity, which takes them from the project's
			// layer settings. An unknown name gives -1 in both.
			switch( _name )
			{
			case "Default": return 0;
			case "Puke": return 8;
			case "Wall": return 9;
			default: return -1;
			}
		}
	}

	public class RectTransform
	{
		public enum Axis
		{
			Horizontal,
			Vertical,
		}

		public Rect rect { get; private set; }

		public void SetSizeWithCurrentAnchors( Axis _axis, float _size )
		{
			rect = _axis == Axis.Horizontal ? new Rect { width = _size, height = rect.height } : new Rect { width = rect.width, height = _size };
		}
	}

	public struct Rect
	{
		public float width;
		public float height;
	}

	public static class Debug
	{
		public static void Log( object _message ) { Console.WriteLine( _message ); }
	}

	public static class Application
	{
		public static event Action quitting;

		/// <summary>
		/// Only the quitting event is raised, and the process goes on, unlike a Unity player, which
		/// closes.
		/// </summary>
		public static void Quit() { quitting?.Invoke(); }
	}

	// Fills public and [SerializeField] fields from JSON, as Unity's serializer does.
	public static class JsonUtility
	{
		static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings { ContractResolver = new FieldResolver(), ObjectCreationHandling = ObjectCreationHandling.Replace };

		public static void FromJsonOverwrite( string _json, object _objectToOverwrite )
		{
			JsonConvert.PopulateObject( _json, _objectToOverwrite, s_settings );
		}

		class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers( Type _type )
			{
				var fields = new List<MemberInfo>();
				for( Type type = _type; type != null; type = type.BaseType )
				{
					fields.AddRange( type.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly )
						.Where( f => f.IsPublic || f.IsDefined( typeof( SerializeField ) ) ) );
				}
				return fields;
			}

			protected override JsonProperty CreateProperty( MemberInfo _member, MemberSerialization _memberSerialization )
			{
				JsonProperty property = base.CreateProperty( _member, _memberSerialization );
				property.Readable = property.Writable = true;
				return property;
			}
		}
	}

	[AttributeUsage( AttributeTargets.Field )]
	public class SerializeField : Attribute
	{
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute( string _header ) { }
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute( float _min, float _max ) { }
	}

	public class CreateAssetMenuAttribute : Attribute
	{
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; } = string.Empty;
	}

	public class Image : MonoBehaviour
	{
		public RectTransform rectTransform { get; } = new RectTransform();
	}

	public class InputField : MonoBehaviour
	{
		public string text { get; set; } = string.Empty;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject( GameObject _selected ) { currentSelectedGameObject = _selected; }

		void Awake() { current = this; }
	}
}
