// Stand-in for Unity 4: objects, components and scripts, run by the Player's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's scene objects: a GameObject joins Player.objects when built, unless
	/// Player.creatingPrefab is set, and keeps its Transform first in its component list. Find,
	/// FindSceneObjectsOfType, GetComponent and Camera.main scan these lists and skip entries
	/// marked destroyed, which also compare equal to null. AddComponent hands a new MonoBehaviour
	/// on a non-prefab object to Player.Register.
	/// </summary>
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original) { return Player.Clone(original, null); }
		/// <summary>
		/// The rotation argument is not passed on, unlike Unity, which gives the clone that
		/// rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Player.Clone(original, position); }
		public static void Destroy(Object o) { Player.Destroy(o, 0f, false); }
		public static void Destroy(Object o, float t) { Player.Destroy(o, t, true); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (go != null)
			{
				go.keptOnLoad = true;
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindSceneObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindSceneObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Player.objects)
			{
				if (go.destroyed)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		internal bool isPrefab;
		private Transform mTransform;

		public GameObject() : this("New Game Object") {}

		public GameObject(string name)
		{
			this.name = name;
			isPrefab = Player.creatingPrefab;
			mTransform = new Transform();
			mTransform.gameObject = this;
			components.Add(mTransform);
			if (!isPrefab)
			{
				Player.objects.Add(this);
			}
		}

		public Transform transform { get { return mTransform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Player.objects)
			{
				if (!go.destroyed && go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour && !isPrefab)
			{
				Player.Register((MonoBehaviour)c);
			}
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					return (T)c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					found.Add((T)c);
				}
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		/// <summary>
		/// forward is a plain field, (0,0,1) unless set, and does not follow rotation; in Unity it
		/// is derived from the rotation.
		/// </summary>
		public Vector3 forward = new Vector3(0f, 0f, 1f);
		internal List<Transform> children = new List<Transform>();
		private Transform mParent;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (!ReferenceEquals(mParent, null))
				{
					mParent.children.RemoveAll(t => ReferenceEquals(t, this));
				}
				mParent = value;
				if (!ReferenceEquals(value, null))
				{
					value.children.Add(this);
				}
			}
		}

		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object waitFor;
		internal int yieldFrame;
		internal double resumeAt;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Player.FindMethod(GetType(), methodName);
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			return Player.StartCoroutine(this, (IEnumerator)method.Invoke(this, args), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Player.coroutines)
			{
				if (c.owner == this && c.methodName == methodName)
				{
					c.done = true;
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Player.coroutines)
			{
				if (c.owner == this)
				{
					c.done = true;
				}
			}
		}
	}

	public sealed class HideInInspector : Attribute {}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		/// <summary>
		/// Answers by name alone, true only for _Color and _MainTex; Unity checks the material's
		/// shader.
		/// </summary>
		public bool HasProperty(string property) { return property == "_Color" || property == "_MainTex"; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material mMaterial;

		public Material material
		{
			get { if (mMaterial == null) { mMaterial = new Material(); } return mMaterial; }
			set { mMaterial = value; }
		}
	}

	public class ParticleRenderer : Renderer {}
	public class ParticleAnimator : Component {}

	public class ParticleEmitter : Component
	{
		public float minEnergy;
		public float maxEnergy;
		public bool emit = true;
	}

	public class Flare : Object {}

	public class LensFlare : Behaviour
	{
		public Flare flare;
		public Color color;
		public float brightness;
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Player.objects)
				{
					if (!go.destroyed && go.CompareTag("MainCamera") && go.GetComponent<Camera>() != null)
					{
						return go.GetComponent<Camera>();
					}
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float aspect = Screen.width / (float)Screen.height;
			Vector3 p = transform.position;
			// Always maps as an unrotated orthographic camera with v.z as a world offset; Unity
			// uses the camera's projection and rotation and takes v.z as distance from the camera.
			return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
		}
	}

	public class AudioClip : Object
	{
		public float length;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = lengthSamples / (float)frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public bool loop;
		public bool playOnAwake = true;
		internal float playedTime;
		private bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; playedTime = 0f; }

		internal void Advance(float seconds)
		{
			if (!playing)
			{
				return;
			}
			playedTime += seconds;
			if (!loop && clip != null && playedTime >= clip.length)
			{
				Stop();
			}
		}
	}
}
