// Stand-in for the Unity engine: sound (AudioClip, AudioSource), Animation with named states, Renderer, Material, Texture.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// A blank placeholder sound with a length.
	public class AudioClip : Object
	{
		public float length;

		public static AudioClip Create( string name, int lengthSamples, int channels, int frequency, bool stream )
		{
			return new AudioClip { name = name, length = frequency > 0 ? lengthSamples / (float)frequency : 0f };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		bool m_playing;
		int m_startFrame;

		// From Play until Stop, or until the clip's length has passed when not looping.
		public bool isPlaying
		{
			get { return m_playing && clip != null && ( loop || Engine.Elapsed( m_startFrame ) < clip.length ); }
		}

		public void Play() { m_playing = true; m_startFrame = Time.frameCount; }
		public void Stop() { m_playing = false; }

		void Awake() { if( playOnAwake && clip != null ) Play(); }

		internal override void OnCloned( GameObject go ) { base.OnCloned( go ); m_playing = false; }
	}

	// A placeholder animation with a length.
	public class AnimationClip : Object
	{
		public float length;
	}

	public enum PlayMode { StopSameLayer, StopAll }

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float length;
		internal bool m_playing;
		internal int m_startFrame;

		// Plays until stopped or until its length (at its speed) has passed.
		public bool enabled
		{
			get { return m_playing && Engine.Elapsed( m_startFrame ) < ( speed > 0f ? length / speed : length ); }
			set { m_playing = value; m_startFrame = Time.frameCount; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_states = new List<AnimationState>();

		public void AddClip( AnimationClip clip, string newName )
		{
			AnimationState state = this[newName];
			if( state == null ) { state = new AnimationState { name = newName }; m_states.Add( state ); }
			state.length = clip != null ? clip.length : 0f;
		}

		public AnimationState this[string name]
		{
			get { return m_states.Find( s => s.name == name ); }
		}

		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }

		// The default clip is the first state.
		public bool Play() { return m_states.Count > 0 && Play( m_states[0].name ); }
		public bool Play( string name ) { return Play( name, PlayMode.StopSameLayer ); }

		// All states are on one layer, so both modes stop the others.
		public bool Play( string name, PlayMode mode )
		{
			AnimationState state = this[name];
			if( state == null ) return false;
			foreach( AnimationState s in m_states ) s.m_playing = false;
			state.enabled = true;
			return true;
		}

		public void Stop() { foreach( AnimationState s in m_states ) s.m_playing = false; }
		public bool IsPlaying( string name ) { AnimationState s = this[name]; return s != null && s.enabled; }
		public bool isPlaying { get { return m_states.Exists( s => s.enabled ); } }

		internal override void OnCloned( GameObject go )
		{
			base.OnCloned( go );
			List<AnimationState> states = m_states;
			m_states = new List<AnimationState>();
			foreach( AnimationState s in states ) m_states.Add( new AnimationState { name = s.name, speed = s.speed, length = s.length } );
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_material;

		// Made on first use, so a renderer always has a material.
		public Material material
		{
			get { if( m_material == null ) m_material = new Material(); return m_material; }
			set { m_material = value; }
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;

		public Material() { }
		public Material( Material source )
		{
			if( source == null ) return;
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
		}
	}

	// A blank placeholder picture.
	public class Texture : Object
	{
	}
}
