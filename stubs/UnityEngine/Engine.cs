/*
 * Stand-in for the Unity engine's object model, life cycle, scenes, time, input and 2D physics,
 * written from what the game's scripts call; the real engine cannot be had outside Unity.
 * Engine is the host's side: it registers scenes, steps the frames and sets the keys held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		// Clones the original's whole object tree; references inside the tree point at the clone's own parts.
		public static T Instantiate<T>( T _original, Vector3 _position, Quaternion _rotation, Transform _parent ) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone( _original as GameObject ?? ( (Component)(Object)_original ).gameObject, _parent, map );
			foreach( Component component in map.Values.OfType<Component>() )
			{
				for( Type type = component.GetType(); type != typeof( Object ); type = type.BaseType )
				{
					foreach( FieldInfo field in type.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
					{
						if( field.GetValue( component ) is Object reference && map.TryGetValue( reference, out Object inside ) )
						{
							field.SetValue( component, inside );
						}
					}
				}
			}
			copy.transform.position = _position;
			copy.transform.rotation = _rotation;
			Engine.Awake( copy );
			return (T)map[ _original ];
		}

		static GameObject Clone( GameObject _source, Transform _parent, Dictionary<Object, Object> _map )
		{
			var copy = new GameObject( _source.name ) { layer = _source.layer };
			copy.SetActive( _source.activeSelf );
			copy.transform.parent = _parent;
			copy.transform.localPosition = _source.transform.localPosition;
			copy.transform.localRotation = _source.transform.localRotation;
			_map[ _source ] = copy;
			_map[ _source.transform ] = copy.transform;
			foreach( Component component in _source.m_components.Where( c => !( c is Transform ) ) )
			{
				// Every field is copied as it stands, serialized or not, and arrays and lists stay
				// shared with the original. Unity instead copies only serialized data and gives
				// the clone its own arrays.
				var clone = (Component)component.MemberwiseClone();
				if( clone is MonoBehaviour behaviour )
				{
					behaviour.m_started = false;
				}
				copy.m_components.Add( clone );
				_map[ component ] = clone;
			}
			foreach( Transform child in _source.transform.m_children.ToList() )
			{
				Clone( child.gameObject, copy.transform, _map );
			}
			return copy;
		}

		/// <summary>
		/// Only a GameObject is accepted: a component fails the cast, whereas Unity keeps the
		/// component's whole object.
		/// </summary>
		public static void DontDestroyOnLoad( Object _target )
		{
			( (GameObject)_target ).m_kept = true;
		}

		public static T[] FindObjectsOfType<T>()
		{
			return Engine.Objects().Where( o => o.activeInHierarchy ).SelectMany( o => o.m_components.OfType<T>() ).ToArray();
		}

		public static T FindObjectOfType<T>()
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_kept;
		bool m_active = true;

		// A new object is a root of the scene until it is given a parent.
		public GameObject( string _name )
		{
			name = _name;
			transform = AddComponent<Transform>();
			Engine.s_roots.Add( this );
		}

		public Transform transform { get; }
		public int layer { get; set; }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return m_active && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); } }

		public void SetActive( bool _value ) { m_active = _value; }

		public T GetComponent<T>() { return m_components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			m_components.Add( component );
			return component;
		}

		public static GameObject Find( string _name )
		{
			return Engine.Objects().FirstOrDefault( o => o.name == _name && o.activeInHierarchy );
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			var asset = new T();
			Engine.Call( asset, "OnEnable" );
			return asset;
		}
	}

	public class Transform : Component
	{
		Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if( m_parent == null ) Engine.s_roots.Remove( gameObject ); else m_parent.m_children.Remove( this );
				m_parent = value;
				if( m_parent == null ) Engine.s_roots.Add( gameObject ); else m_parent.m_children.Add( this );
			}
		}

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + m_parent.rotation * localPosition; }
			set { localPosition = m_parent == null ? value : Quaternion.Inverse( m_parent.rotation ) * ( value - m_parent.position ); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse( m_parent.rotation ) * value; }
		}

		public Vector3 eulerAngles
		{
			set { rotation = Quaternion.Euler( value ); }
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	// The input settings: keys "left" and "right" make the Horizontal axis, "down" and "up" the
	// Vertical one; a button is held while the key of its name is.
	public static class Input
	{
		internal static HashSet<string> s_held = new HashSet<string>();
		internal static HashSet<string> s_last = new HashSet<string>();

		/// <summary>
		/// The axis jumps straight to -1, 0 or 1 as keys are held, unlike Unity's keyboard axes,
		/// which ease toward the value by their sensitivity and gravity.
		/// </summary>
		public static float GetAxis( string _name )
		{
			bool horizontal = _name == "Horizontal";
			return ( s_held.Contains( horizontal ? "right" : "up" ) ? 1 : 0 ) - ( s_held.Contains( horizontal ? "left" : "down" ) ? 1 : 0 );
		}

		public static bool GetButton( string _name ) { return s_held.Contains( _name ); }
		public static bool GetButtonDown( string _name ) { return s_held.Contains( _name ) && !s_last.Contains( _name ); }
		public static bool anyKeyDown { get { return s_held.Any( k => !s_last.Contains( k ) ); } }
	}

	public static class Engine
	{
		internal static List<GameObject> s_roots = new List<GameObject>();
		static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static List<(AsyncOperation operation, string name, LoadSceneMode mode)> s_loads = new List<(AsyncOperation, string, LoadSceneMode)>();
		static HashSet<(Collider2D, Collider2D)> s_contacts = new HashSet<(Collider2D, Collider2D)>();
		static Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		// The names of the clips played, for the host to show.
		public static List<string> sounds = new List<string>();

		public static void RegisterScene( string _name, Action _build ) { s_scenes[ _name ] = _build; }

		// A prefab is an asset: in no scene, neither updated nor unloaded.
		public static void MakePrefab( GameObject _prefab ) { s_roots.Remove( _prefab ); }

		public static void Reset()
		{
			s_roots.Clear();
			s_loads.Clear();
			s_contacts.Clear();
			sounds.Clear();
			Input.s_held.Clear();
			Time.time = 0;
		}

		internal static void Load( AsyncOperation _operation, string _name, LoadSceneMode _mode ) { s_loads.Add( ( _operation, _name, _mode ) ); }

		// One frame: due scene loads, Start calls, the physics step, Update calls.
		public static void Step( float _deltaTime, params string[] _keys )
		{
			Time.deltaTime = _deltaTime;
			Time.time += _deltaTime;
			Input.s_last = Input.s_held;
			Input.s_held = new HashSet<string>( _keys, StringComparer.OrdinalIgnoreCase );

			var loads = s_loads.ToList();
			s_loads.Clear();
			foreach( var load in loads )
			{
				if( load.mode == LoadSceneMode.Single )
				{
					s_roots.RemoveAll( r => !r.m_kept );
				}
				int first = s_roots.Count;
				s_scenes[ load.name ]();
				s_roots.GetRange( first, s_roots.Count - first ).ForEach( Awake );
				load.operation.isDone = true;
			}

			List<MonoBehaviour> starting;
			while( ( starting = Live().Where( b => !b.m_started ).ToList() ).Count > 0 )
			{
				foreach( MonoBehaviour behaviour in starting )
				{
					behaviour.m_started = true;
					Call( behaviour, "Start" );
				}
			}

			// The physics step runs once a frame with the frame's time. No FixedUpdate,
			// LateUpdate, OnEnable or OnDisable is ever called, unlike Unity, which steps physics
			// at a fixed rate and sends all of these.
			Physics();

			foreach( MonoBehaviour behaviour in Live().ToList() )
			{
				if( behaviour.m_started && behaviour.enabled && behaviour.gameObject.activeInHierarchy )
				{
					Call( behaviour, "Update" );
				}
			}
		}

		internal static IEnumerable<GameObject> Objects()
		{
			return s_roots.ToList().SelectMany( Tree );
		}

		static IEnumerable<GameObject> Tree( GameObject _root )
		{
			return new[] { _root }.Concat( _root.transform.m_children.ToList().SelectMany( c => Tree( c.gameObject ) ) );
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return Object.FindObjectsOfType<MonoBehaviour>().Where( b => b.enabled );
		}

		internal static void Awake( GameObject _root )
		{
			foreach( MonoBehaviour behaviour in Tree( _root ).SelectMany( o => o.m_components.OfType<MonoBehaviour>() ).ToList() )
			{
				Call( behaviour, "Awake" );
			}
		}

		// Calls a message method by name, private ones included, as Unity does.
		internal static void Call( object _target, string _method, object _argument = null )
		{
			if( !s_methods.TryGetValue( ( _target.GetType(), _method ), out MethodInfo method ) )
			{
				for( Type type = _target.GetType(); method == null && type != null; type = type.BaseType )
				{
					method = type.GetMethod( _method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
				}
				s_methods[ ( _target.GetType(), _method ) ] = method;
			}
			// An exception thrown in a message method reaches the caller and ends the frame,
			// unlike Unity, which logs it and goes on with the other scripts.
			method?.Invoke( _target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { _argument }, null );
		}

		static void Send( GameObject _target, string _method, object _argument )
		{
			foreach( MonoBehaviour behaviour in _target.m_components.OfType<MonoBehaviour>().ToList() )
			{
				Call( behaviour, _method, _argument );
			}
		}

		// Rigidbodies move by their velocity; two enabled colliders that begin to overlap, neither
		// on an ancestor of the other's object, tell both objects once per overlap.
		static void Physics()
		{
			foreach( Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>() )
			{
				// Bodies move straight by their velocity and pass through other colliders, with no
				// gravity or mass, unlike Unity, where solid colliders stop them.
				body.transform.position += (Vector3)( body.velocity * Time.deltaTime );
			}

			var colliders = Object.FindObjectsOfType<BoxCollider2D>().Where( c => c.enabled ).ToList();
			var touching = new HashSet<(Collider2D, Collider2D)>();
			for( int i = 0; i < colliders.Count; i++ )
			{
				for( int j = i + 1; j < colliders.Count; j++ )
				{
					BoxCollider2D a = colliders[ i ], b = colliders[ j ];
					if( IsAncestor( a.transform, b.transform ) || IsAncestor( b.transform, a.transform ) || !a.Overlaps( b ) )
					{
						continue;
					}
					touching.Add( ( a, b ) );
					if( s_contacts.Contains( ( a, b ) ) )
					{
						continue;
					}
					// Any two overlapping colliders report, with or without a Rigidbody2D, and
					// only Enter messages are sent. Unity needs a rigidbody on one side and also
					// sends Stay and Exit messages.
					if( a.isTrigger || b.isTrigger )
					{
						Send( a.gameObject, "OnTriggerEnter2D", b );
						Send( b.gameObject, "OnTriggerEnter2D", a );
					}
					else
					{
						Send( a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject } );
						Send( b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject } );
					}
				}
			}
			s_contacts = touching;
		}

		static bool IsAncestor( Transform _ancestor, Transform _child )
		{
			for( Transform t = _child.parent; t != null; t = t.parent )
			{
				if( t == _ancestor ) return true;
			}
			return false;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive,
	}

	// A scene is code that the host registers under its name; it loads at the next frame.
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync( string _name, LoadSceneMode _mode = LoadSceneMode.Single )
		{
			var operation = new AsyncOperation();
			Engine.Load( operation, _name, _mode );
			return operation;
		}
	}
}
