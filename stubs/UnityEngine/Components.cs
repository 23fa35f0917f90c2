// Stand-in for Unity's built-in components and assets: renderers, materials, textures, movies, audio,
// animation (clips with lengths and events that play over time), cameras, colliders with bounds,
// rigidbodies, particles and the legacy GUITexture/GUIText. No rendering and no sound output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Built-in components that move with time each frame.</summary>
	internal interface IEngineUpdate { void EngineUpdate(float dt); }

	public class Texture : Object { public int width = 64, height = 64; }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D() { }
	}
	/// <summary>A movie clip: no picture, only its duration, playing over game time.</summary>
	public class MovieTexture : Texture
	{
		public float duration = 1f;
		public AudioClip audioClip;
		public bool loop;
		float startedAt = -1f;
		public void Play() { startedAt = Time.time; }
		public void Stop() { startedAt = -1f; }
		/// <summary>
		/// Pause forgets the start just as Stop does, so a later Play starts from the beginning;
		/// Unity's Pause keeps the position.
		/// </summary>
		public void Pause() { startedAt = -1f; }
		public bool isPlaying { get { return startedAt >= 0 && (loop || Time.time - startedAt < duration); } }
	}
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		[NonSerialized] Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; }
		public void SetColor(string property, Color c) { (colors ??= new Dictionary<string, Color>())[property] = c; if (property == "_Color") color = c; }
	}
	public class AudioClip : Object
	{
		public float length;
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material() };
		public Material material { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } set { sharedMaterials = new[] { value }; } }
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
		/// <summary>No camera draws here: a renderer is seen when it is on and its object is active.</summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// The bounds here are a box at the object's position sized by its scale, not the mesh's
		/// bounds as in Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class AudioSource : Behaviour, IEngineUpdate
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		public float time;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; time = 0; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		/// <summary>
		/// PlayOneShot plays nothing here, while Unity plays the clip once on this source.
		/// </summary>
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		void IEngineUpdate.EngineUpdate(float dt)
		{
			if (!playing || clip == null) return;
			time += dt * Math.Abs(pitch);
			if (time >= clip.length) { if (loop) time = 0; else playing = false; }
		}
	}
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	/// <summary>A point of a clip at which its Animation sends functionName to its object, with the string parameter if set, else the int.</summary>
	public class AnimationEvent
	{
		public float time;
		public string functionName, stringParameter;
		public int intParameter;
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public AnimationEvent[] events = new AnimationEvent[0];
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1f, weight = 1f, time;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
	}

	/// <summary>Legacy animation: named clips with lengths whose states advance with game time and send their events.</summary>
	public class Animation : Behaviour, IEngineUpdate, IEnumerable
	{
		public AnimationClip[] clips = new AnimationClip[0];
		public AnimationClip clip;
		public WrapMode wrapMode;
		[NonSerialized] Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in clips) if (c != null) AddClip(c, c.name);
				}
				return states;
			}
		}
		public AnimationState this[string name] { get { return States.TryGetValue(name, out AnimationState s) ? s : null; } }
		public IEnumerator GetEnumerator() { return States.Values.ToList().GetEnumerator(); }
		public AnimationClip GetClip(string name) { return this[name]?.clip; }
		public void AddClip(AnimationClip c, string name)
		{
			States[name] = new AnimationState { clip = c, name = name, wrapMode = c.wrapMode };
		}
		public bool isPlaying { get { return States.Values.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>
		/// The mode is ignored here, so only states on the default clip's layer are stopped; in
		/// Unity, StopAll stops every layer.
		/// </summary>
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in States.Values)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.enabled = false;
			// A clip already playing is not rewound (the time a caller set stays, as when it plays backwards).
			if (!s.enabled) s.time = 0;
			s.enabled = true; s.weight = 1f;
			return true;
		}
		/// <summary>
		/// Cross-fades switch at once here: fadeLength is ignored and the other states stop in the
		/// same call, where Unity fades the weights over fadeLength.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
		public void Blend(string name) { Blend(name, 1f, 0.3f); }
		public void Blend(string name, float targetWeight) { Blend(name, targetWeight, 0.3f); }
		public void Blend(string name, float targetWeight, float fadeLength) { AnimationState s = this[name]; if (s != null) { s.enabled = true; s.weight = targetWeight; } }
		public void Stop() { foreach (AnimationState s in States.Values) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
		/// <summary>
		/// Sample does nothing here; Unity applies the enabled states' current poses at once.
		/// </summary>
		public void Sample() { }

		void IEngineUpdate.EngineUpdate(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in States.Values)
			{
				if (!s.enabled) continue;
				float from = s.time;
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				SendEvents(s, from, s.time, mode == WrapMode.Loop);
				// A PingPong state is never reversed or stopped here: its time keeps growing past
				// the length and its events are sent only once, unlike Unity, which plays it back
				// and forth.
				if (s.time >= s.length && (mode == WrapMode.Default || mode == WrapMode.Once)) { s.enabled = false; s.time = 0; }
				else if (mode == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0f, s.length);
			}
		}

		// The events the state's time passed going forward, from included: a looping clip's on each
		// loop (its time keeps growing); another clip's once, up to its end, and the one at its end
		// in the step that gets there.
		void SendEvents(AnimationState s, float from, float to, bool loops)
		{
			if (to <= from || s.length <= 0f) return;
			int firstLoop = loops ? (int)(from / s.length) : 0, lastLoop = loops ? (int)(to / s.length) : 0;
			float end = loops ? to : Math.Min(to, s.length);
			bool reachesEnd = !loops && from < s.length && to >= s.length;
			for (int loop = firstLoop; loop <= lastLoop; loop++)
				foreach (AnimationEvent e in s.clip.events)
				{
					float at = loop * s.length + e.time;
					if (at >= from && (at < end || (reachesEnd && at >= s.length)))
						SendMessage(e.functionName, e.stringParameter ?? (object)e.intParameter);
				}
		}
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, depth, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public static Camera main { get { return Engine.FindObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
		/// <summary>
		/// The screen point is ignored here: the ray always starts at the camera and runs along its
		/// forward axis, where Unity casts it through the given point.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, transform.forward); }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>The world box: the object's position and scale times the collider's box.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(Abs(transform.lossyScale), size)); } }
		static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
		public Rigidbody attachedRigidbody { get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; } }
	}
	public class BoxCollider : Collider { }
	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		public override Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(transform.TransformPoint(center), new Vector3(radius * 2f * s.x, height * s.y, radius * 2f * s.z)); } }
	}
	public class CharacterController : Collider
	{
		public float height = 2f, radius = 0.5f, stepOffset = 0.3f, slopeLimit = 45f;
		public Vector3 velocity { get; private set; }
		/// <summary>
		/// isGrounded is always true here, and Move shifts the object by the whole motion with no
		/// collision and returns None; Unity's controller stops at colliders and slopes.
		/// </summary>
		public bool isGrounded { get { return true; } }
		public CollisionFlags Move(Vector3 motion) { transform.position += motion; velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero; return CollisionFlags.None; }
	}
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public class Rigidbody : Component, IEngineUpdate
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic, freezeRotation;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (mode == ForceMode.Impulse) velocity += f / mass;
			else if (mode == ForceMode.VelocityChange) velocity += f;
			else if (mode == ForceMode.Acceleration) velocity += f * Time.deltaTime;
			else velocity += f / mass * Time.deltaTime;
		}
		void IEngineUpdate.EngineUpdate(float dt)
		{
			// Only gravity and velocity move the body here; drag, angular velocity and collisions
			// are not simulated as they are in Unity's physics.
			if (isKinematic || dt <= 0) return;
			if (useGravity) velocity += Physics.gravity * dt;
			transform.position += velocity * dt;
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true, loop, playOnAwake;
		public float duration = 1f, startDelay;
		float startedAt = -1f;
		public bool isPlaying { get { return startedAt >= 0 && (loop || Time.time - startedAt < duration); } }
		public void Play() { startedAt = Time.time; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { startedAt = -1f; }
		public void Clear() { }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = Color.white;
		public Rect pixelInset;
	}
	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Material material = new Material();
		public Color color = Color.white;
	}
	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f, range = 10f;
	}

	/// <summary>Baked lighting: kept as data only, nothing is lit.</summary>
	public class LightmapData { public Texture2D lightmapFar, lightmapNear; }
	public class LightProbes : Object { }
	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
		public static LightProbes lightProbes;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	/// <summary>
	/// RequireComponent has no effect here; Unity adds the required component when one with this
	/// attribute is added.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
