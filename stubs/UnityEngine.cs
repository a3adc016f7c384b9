// Stand-in for the Unity engine (UnityEngine and UnityEngine.SceneManagement), not the engine
// itself: a plain runtime with the members the game's scripts and the start call, so that the
// scripts run as the engine would run them. Engine is the part that the start drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class ExecuteInEditMode : Attribute { }

	public class HideInInspector : Attribute { }

	/// <summary>
	/// Only these four keys exist in this stub, while Unity's KeyCode has many more. Parsing any
	/// other key name fails.
	/// </summary>
	public enum KeyCode { C, H, UpArrow, Mouse0 }

	public enum RuntimePlatform { WindowsEditor, IPhonePlayer, LinuxPlayer }

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up => new(0, 1, 0);
		public static Vector3 right => new(1, 0, 0);
		public static Vector3 left => new(-1, 0, 0);
		public static Vector3 forward => new(0, 0, 1);
		public float magnitude => MathF.Sqrt(Dot(this, this));
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : default;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new(0, 0, 0, 1);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new(r.x, r.y, r.z);
		}

		public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

		static Quaternion Turn(float degrees, Vector3 axis)
		{
			float half = degrees * MathF.PI / 360;
			Vector3 v = axis * MathF.Sin(half);
			return new(v.x, v.y, v.z, MathF.Cos(half));
		}

		// The engine's order: z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => Turn(y, Vector3.up) * Turn(x, Vector3.right) * Turn(z, Vector3.forward);

		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		public Vector3 eulerAngles
		{
			get
			{
				float ex = MathF.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1));
				float ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float ez = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) => (int)MathF.Floor(f);
	}

	public static class Random
	{
		static readonly System.Random random = new();

		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

		/// <summary>max is excluded.</summary>
		public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>
		/// This stub always reports playing, unlike Unity, where this is false in the editor
		/// outside play mode.
		/// </summary>
		public static bool isPlaying => true;
		/// <summary>
		/// The platform is always LinuxPlayer in this stub, unlike Unity, which reports the
		/// platform the game runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
	}

	public static class Input
	{
		/// <summary>The keys that went down this frame; the start sets them.</summary>
		public static readonly HashSet<KeyCode> down = new();
		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);

		/// <summary>
		/// Only "Fire1" answers here, and only to Mouse0, unlike Unity, which maps button names
		/// through the input manager's settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) => buttonName == "Fire1" && down.Contains(KeyCode.Mouse0);
	}

	/// <summary>Kept in a file of key, tab and value lines, so a later start finds what was saved.</summary>
	public static class PlayerPrefs
	{
		public static string file = "PlayerPrefs.txt";

		static Dictionary<string, string> Read() => File.Exists(file)
			? File.ReadAllLines(file).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => pair[1])
			: new();

		/// <summary>
		/// Each set reads and rewrites the whole file at once, unlike Unity, which keeps changes in
		/// memory until they are saved or the game quits.
		/// </summary>
		static void Set(string key, IConvertible value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value.ToString(CultureInfo.InvariantCulture);
			File.WriteAllLines(file, prefs.Select(pair => pair.Key + "\t" + pair.Value));
		}

		public static void SetString(string key, string value) => Set(key, value);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static string GetString(string key) => Read().GetValueOrDefault(key, "");
		public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
		public static float GetFloat(string key) => float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0;
		public static void DeleteAll() => File.Delete(file);
	}

	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// The cast throws for a component here, unlike Unity, which also accepts a component and
		/// keeps its object. The whole root is kept either way.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.kept = true;
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new();
		internal bool active = true;
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>A body on an object that goes inactive comes back at rest.</summary>
		public void SetActive(bool value)
		{
			active = value;
			if (!value && GetComponent<Rigidbody>() is Rigidbody body)
			{
				body.velocity = default;
			}
		}

		public Component AddComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		/// <summary>Searches inactive children too.</summary>
		public T GetComponentInChildren<T>() where T : class =>
			GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

		public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root => parentTransform == null ? this : parentTransform.root;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 forward => rotation * Vector3.forward;

		/// <summary>Turns about the object's own axes.</summary>
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

		public Vector3 InverseTransformPoint(float x, float y, float z) => Quaternion.Inverse(rotation) * (new Vector3(x, y, z) - position);

		/// <summary>The children, in order.</summary>
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public static void print(object message) => Console.WriteLine(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wake;
		internal int frame;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public float drag;
		public bool isKinematic;
		public bool useGravity = true;
		internal Vector3 force;

		public void AddForce(Vector3 force) => this.force = this.force + force;
	}

	/// <summary>Every collider is a sphere about its object's position.</summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Animation : Behaviour
	{
		public string playing;

		/// <summary>
		/// Play only records the clip's name; unlike in Unity, no clip runs.
		/// </summary>
		public void Play(string animation) => playing = animation;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		/// <summary>
		/// isPlaying stays true once set, unlike Unity, where it goes false when the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Here main is the first enabled camera on an active object, unlike Unity, which picks a
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.Active<Camera>().FirstOrDefault(camera => camera.enabled);

		/// <summary>A ray from the camera along its view.</summary>
		public Ray ScreenPointToRay(Vector3 position) => new(transform.position, transform.forward);
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Transform transform;
	}

	public static class Physics
	{
		/// <summary>
		/// The empty body does nothing here, unlike Unity, which stops the two layers from
		/// colliding.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2) { }

		/// <summary>The nearest collider ahead of the ray; one that holds the ray's origin is not met.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (Collider collider in Engine.Active<Collider>())
			{
				Vector3 toOrigin = ray.origin - collider.transform.position;
				float along = Vector3.Dot(toOrigin, ray.direction);
				float outside = Vector3.Dot(toOrigin, toOrigin) - collider.radius * collider.radius;
				float reach = along * along - outside;
				float distance = -along - MathF.Sqrt(Math.Max(reach, 0));
				if (outside > 0 && along < 0 && reach >= 0 && distance < hitInfo.distance)
				{
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, distance = distance, transform = collider.transform };
				}
			}
			return hitInfo.transform != null;
		}
	}

	/// <summary>
	/// The engine's loop: Awake and Start, FixedUpdate with a physics step, Update, coroutines,
	/// LateUpdate, then a scene load that was asked for, one frame at Application.targetFrameRate.
	/// </summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new();
		/// <summary>The scenes that SceneManager loads, each built by the start.</summary>
		public static readonly Dictionary<string, Action> scenes = new();
		internal static string sceneToLoad;
		static readonly List<Coroutine> coroutines = new();
		static readonly HashSet<(Collider, Collider)> touching = new();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new();
		const float fixedStep = 0.02f;
		static float physicsTime;
		static int frame;

		public static void Reset()
		{
			objects.Clear();
			coroutines.Clear();
			touching.Clear();
			Input.down.Clear();
			sceneToLoad = null;
			physicsTime = Time.time = 0;
			frame = 0;
			Application.targetFrameRate = -1;
		}

		public static void Run(float seconds)
		{
			float end = Time.time + seconds - 0.001f;
			while (Time.time < end)
			{
				Frame();
			}
		}

		public static void Frame()
		{
			frame++;
			foreach (MonoBehaviour script in Scripts().Where(script => !script.awoken && script.gameObject.activeInHierarchy))
			{
				script.awoken = true;
				Send(script, "Awake");
			}
			foreach (MonoBehaviour script in Scripts().Where(script => script.awoken && !script.started && script.enabled && script.gameObject.activeInHierarchy))
			{
				script.started = true;
				Send(script, "Start");
			}
			// With no target rate, each frame adds 1/60 s of game time however long it takes to
			// run. In Unity, frame time follows real time.
			float frameTime = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60;
			for (; physicsTime + fixedStep <= Time.time + frameTime; physicsTime += fixedStep)
			{
				Time.deltaTime = fixedStep;
				SendAll("FixedUpdate");
				PhysicsStep();
			}
			Time.time += frameTime;
			Time.deltaTime = frameTime;
			SendAll("Update");
			foreach (Coroutine coroutine in coroutines.Where(c => c.frame < frame && Time.time >= c.wake).ToList())
			{
				Resume(coroutine);
			}
			SendAll("LateUpdate");
			Input.down.Clear();
			if (sceneToLoad != null)
			{
				LoadScene();
			}
		}

		public static List<T> Active<T>() where T : class =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		static List<MonoBehaviour> Scripts() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static void SendAll(string message)
		{
			foreach (MonoBehaviour script in Active<MonoBehaviour>())
			{
				if (script.started && script.enabled && script.gameObject.activeInHierarchy)
				{
					Send(script, message);
				}
			}
		}

		/// <summary>Calls the script's method of that name, if it has one; what it throws is printed.</summary>
		static void Send(MonoBehaviour script, string message, params object[] args)
		{
			if (!messages.TryGetValue((script.GetType(), message), out MethodInfo method))
			{
				messages[(script.GetType(), message)] = method = script.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			}
			try
			{
				method?.Invoke(script, args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new() { owner = owner, routine = routine };
			coroutines.Add(coroutine);
			Resume(coroutine);
			return coroutine;
		}

		/// <summary>Runs a coroutine to its next yield; it stops with its object.</summary>
		static void Resume(Coroutine coroutine)
		{
			coroutine.frame = frame;
			try
			{
				if (!objects.Contains(coroutine.owner.gameObject) || !coroutine.owner.gameObject.activeInHierarchy || !coroutine.routine.MoveNext())
				{
					coroutines.Remove(coroutine);
					return;
				}
				coroutine.wake = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				coroutines.Remove(coroutine);
			}
		}

		static Rigidbody Body(Component component)
		{
			for (Transform t = component.transform; t != null; t = t.parent)
			{
				if (t.GetComponent<Rigidbody>() is Rigidbody body)
				{
					return body;
				}
			}
			return null;
		}

		/// <summary>
		/// Moves each non-kinematic body by its velocity, with its forces, drag and gravity down to
		/// the ground at height 0, and holds a kinematic one at rest; then sends OnTriggerEnter to a
		/// trigger's scripts when a collider under a body comes to overlap it.
		/// </summary>
		static void PhysicsStep()
		{
			foreach (Rigidbody body in Active<Rigidbody>())
			{
				if (!body.isKinematic)
				{
					Vector3 v = body.velocity + body.force * (fixedStep / body.mass);
					Vector3 p = body.transform.position;
					if (body.useGravity && p.y > 0)
					{
						v.y -= 9.81f * fixedStep;
					}
					v = v * Math.Max(0, 1 - body.drag * fixedStep);
					p = p + v * fixedStep;
					if (p.y < 0)
					{
						p.y = 0;
						v.y = Math.Max(v.y, 0);
					}
					body.velocity = v;
					body.transform.position = p;
				}
				else
				{
					body.velocity = default;
				}
				body.force = default;
			}
			List<Collider> colliders = Active<Collider>();
			// Only a body's collider entering a trigger is found here, and OnTriggerEnter goes to
			// the trigger's scripts alone. Unity also tells the other object, resolves solid
			// collisions, and sends stay and exit messages.
			foreach (Collider collider in colliders.Where(c => !c.isTrigger && Body(c) != null))
			{
				Rigidbody body = Body(collider);
				foreach (Collider trigger in colliders.Where(c => c.isTrigger && Body(c) != body))
				{
					if (Vector3.Distance(collider.transform.position, trigger.transform.position) >= collider.radius + trigger.radius)
					{
						touching.Remove((collider, trigger));
					}
					else if (touching.Add((collider, trigger)))
					{
						foreach (MonoBehaviour script in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
						{
							Send(script, "OnTriggerEnter", collider);
						}
					}
				}
			}
		}

		/// <summary>Drops every object that DontDestroyOnLoad did not keep, then builds the scene.</summary>
		static void LoadScene()
		{
			string name = sceneToLoad;
			sceneToLoad = null;
			objects.RemoveAll(o => !o.transform.root.gameObject.kept);
			touching.Clear();
			scenes[name]();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// LoadSceneAsync returns nothing here, and the scene must be one in Engine.scenes, unlike
	/// Unity, which returns an AsyncOperation and loads scenes from the build.
	/// </summary>
	public static class SceneManager
	{
		/// <summary>The scene is loaded at the end of the frame.</summary>
		public static void LoadSceneAsync(string sceneName) => Engine.sceneToLoad = sceneName;
	}
}
