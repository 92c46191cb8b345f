// Stand-in for the Unity engine, not Unity itself: the host engine can't run outside Unity and
// no registry serves it, so this plays the host's part for the project's scripts with only the
// members they call. Time.Play plays the player loop forward.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool bDestroyed;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==( Object a, Object b ) {
			if( a is null || a.bDestroyed ) {
				return b is null || b.bDestroyed;
			}
			return ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }
		public override bool Equals( object other ) { return base.Equals( other ); }
		public override int GetHashCode( ) { return base.GetHashCode( ); }

		// Copies a GameObject with its components and their field values; Awake runs on the copy.
		public static Object Instantiate( Object original ) {
			GameObject goOriginal = (GameObject)original;
			GameObject goCopy = new GameObject( goOriginal.name + "(Clone)" );
			foreach( Component c in goOriginal.components ) {
				if( c is Transform ) {
					continue;
				}
				Component copy = (Component)CopyValue( c, true );
				copy.gameObject = goCopy;
				if( copy is MonoBehaviour mb ) {
					mb.bStarted = false;
				}
				goCopy.components.Add( copy );
			}
			foreach( Component c in goCopy.components.ToArray( ) ) {
				Time.Call( c, "Awake" );
			}
			return goCopy;
		}

		// Serialized data (arrays and [Serializable] classes) is copied; references to objects stay.
		static object CopyValue( object value, bool bComponent = false ) {
			if( value == null || value is string || value.GetType( ).IsValueType || ( value is Object && !bComponent ) ) {
				return value;
			}
			if( value is Array arr ) {
				Array arrCopy = (Array)arr.Clone( );
				for( int i = 0; i < arr.Length; i++ ) {
					arrCopy.SetValue( CopyValue( arr.GetValue( i ) ), i );
				}
				return arrCopy;
			}
			if( !bComponent && !value.GetType( ).IsDefined( typeof( SerializableAttribute ), false ) ) {
				return value;
			}
			object copy = typeof( object ).GetMethod( "MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( value, null );
			for( Type t = value.GetType( ); t != null; t = t.BaseType ) {
				foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) ) {
					f.SetValue( copy, CopyValue( f.GetValue( value ) ) );
				}
			}
			return copy;
		}

		// Calls OnDestroy; a destroyed object is no longer found. A GameObject takes its children along.
		public static void Destroy( Object obj ) {
			if( obj == null ) {
				return;
			}
			obj.bDestroyed = true;
			if( obj is Component c ) {
				c.gameObject.components.Remove( c );
				Time.Call( c, "OnDestroy" );
				return;
			}
			GameObject go = (GameObject)obj;
			foreach( Component comp in go.components.ToArray( ) ) {
				comp.bDestroyed = true;
				Time.Call( comp, "OnDestroy" );
			}
			foreach( Transform child in go.transform ) {
				Destroy( child.gameObject );
			}
			go.transform.parent = null;
			GameObject.scene.Remove( go );
		}

		// Nothing to do: the stand-in loads no scenes.
		public static void DontDestroyOnLoad( Object target ) { }

		public static Object FindObjectOfType( Type type ) {
			foreach( GameObject go in GameObject.scene ) {
				foreach( Component c in go.components ) {
					if( type.IsInstanceOfType( c ) ) {
						return c;
					}
				}
			}
			return null;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>( );
		internal List<Component> components = new List<Component>( );
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject( string name ) : this( name, true ) { }

		internal GameObject( string name, bool bInScene ) {
			this.name = name;
			transform = Attach<Transform>( );
			if( bInScene ) {
				scene.Add( this );
			}
		}

		internal T Attach<T>( ) where T : Component, new( ) {
			T c = new T( );
			c.gameObject = this;
			components.Add( c );
			return c;
		}

		public T AddComponent<T>( ) where T : Component, new( ) {
			T c = Attach<T>( );
			Time.Call( c, "Awake" );
			return c;
		}

		public T GetComponent<T>( ) {
			foreach( Component c in components ) {
				if( c is T t ) {
					return t;
				}
			}
			return default( T );
		}

		public void SetActive( bool value ) { activeSelf = value; }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Transform : Component, IEnumerable
	{
		Transform myParent;
		List<Transform> children = new List<Transform>( );

		public Transform parent {
			get { return myParent; }
			set {
				myParent?.children.Remove( this );
				myParent = value;
				myParent?.children.Add( this );
			}
		}

		// Walks a copy, so a child may be destroyed on the way.
		public IEnumerator GetEnumerator( ) { return children.ToArray( ).GetEnumerator( ); }
	}

	public class MonoBehaviour : Component
	{
		internal bool bStarted;

		public void Invoke( string methodName, float time ) { Time.Schedule( this, methodName, time ); }
		public void CancelInvoke( string methodName ) { Time.Cancel( this, methodName ); }
	}

	public class Animation : Component
	{
		public bool isPlaying { get; private set; } = true;
		public void Stop( ) { isPlaying = false; }
	}

	// Stand-in's player loop: Start, then each Invoke whose time has come.
	public static class Time
	{
		class Pending
		{
			public float fTime;
			public int iFrame;
			public MonoBehaviour mb;
			public string methodName;
		}

		static List<Pending> calls = new List<Pending>( );
		static float fNow;
		static int iFrame;

		// Plays time forward: Start once for each behaviour that has not started, then each due
		// Invoke in time order. An Invoke made with no delay waits for the next Play.
		public static void Play( float seconds ) {
			iFrame++;
			bool bAny = true;
			while( bAny ) {
				bAny = false;
				foreach( GameObject go in GameObject.scene.ToArray( ) ) {
					foreach( Component c in go.components.ToArray( ) ) {
						if( c is MonoBehaviour mb && !mb.bStarted && !mb.bDestroyed ) {
							mb.bStarted = bAny = true;
							Time.Call( mb, "Start" );
						}
					}
				}
			}
			float fEnd = fNow + seconds;
			while( true ) {
				Pending next = null;
				foreach( Pending c in calls ) {
					if( c.fTime <= fEnd && c.iFrame != iFrame && ( next == null || c.fTime < next.fTime ) ) {
						next = c;
					}
				}
				if( next == null ) {
					break;
				}
				calls.Remove( next );
				fNow = Math.Max( fNow, next.fTime );
				Time.Call( next.mb, next.methodName );
			}
			fNow = fEnd;
		}

		internal static void Schedule( MonoBehaviour mb, string methodName, float time ) {
			calls.Add( new Pending { fTime = fNow + time, iFrame = time > 0 ? 0 : iFrame, mb = mb, methodName = methodName } );
		}

		internal static void Cancel( MonoBehaviour mb, string methodName ) {
			calls.RemoveAll( c => c.mb == mb && c.methodName == methodName );
		}

		internal static void Call( Component c, string methodName ) {
			if( c is MonoBehaviour mb && methodName == "OnDestroy" ) {
				calls.RemoveAll( call => ReferenceEquals( call.mb, mb ) );
			}
			MethodInfo method = c.GetType( ).GetMethod( methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes );
			if( method != null && c is MonoBehaviour ) {
				method.Invoke( c, null );
			}
		}
	}

	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		public static bool isPlaying = true;
		public static SystemLanguage systemLanguage = SystemLanguage.Japanese;
	}

	public static class Screen
	{
		public static int width = 320;
		public static int height = 480;
	}

	public static class Random
	{
		static System.Random rand = new System.Random( );

		// max is excluded.
		public static int Range( int min, int max ) { return rand.Next( min, max ); }
	}

	public static class Resources
	{
		// Reads the placeholder Resources/<path>.prefab next to the build: the components it
		// carries, one a line. Null where there is no such file.
		public static Object Load( string path ) {
			string strFile = Path.Combine( AppContext.BaseDirectory, "Resources", path + ".prefab" );
			if( !File.Exists( strFile ) ) {
				return null;
			}
			GameObject go = new GameObject( Path.GetFileName( path ), false );
			foreach( string line in File.ReadAllLines( strFile ) ) {
				if( line.Trim( ) != "" && !line.StartsWith( "#" ) ) {
					Component c = (Component)Activator.CreateInstance( Type.GetType( "UnityEngine." + line.Trim( ) ) );
					c.gameObject = go;
					go.components.Add( c );
				}
			}
			return go;
		}

		// Nothing to do: the stand-in keeps no unused assets.
		public static void UnloadUnusedAssets( ) { }
	}

	[AttributeUsage( AttributeTargets.Field )]
	public class SerializeField : Attribute { }
}
