// Stand-in for Unity's built-in components and assets (rendering, physics, audio, particles, animation): they hold what callers set and read.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class Material : Object
	{
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
	}

	public class CapsuleCollider : Collider
	{
	}

	// No physics: moves go straight through.
	public class CharacterController : Collider
	{
		// speed in units per second, applied over this frame
		public bool SimpleMove(Vector3 speed)
		{
			transform.position = transform.position + speed * Time.deltaTime;
			return true;
		}
	}

	// What the host passes with OnCollisionEnter, as the physics engine would.
	public class Collision
	{
		public Collision(Collider collider)
		{
			this.collider = collider;
		}

		public Collider collider { get; private set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length = 1f)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float dopplerLevel = 1f;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		float playedAt = -1f;

		// A clip plays for its length of game time unless it loops.
		public bool isPlaying
		{
			get { return playedAt >= 0f && (loop || clip == null || Time.time < playedAt + clip.length); }
		}

		public void Play()
		{
			playedAt = Time.time;
		}

		public void Stop()
		{
			playedAt = -1f;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void Clear()
		{
		}
	}

	// Holds parameters, layer weights and the current state name of each layer (set by the host).
	public class Animator : Behaviour
	{
		Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<int, string> stateNames = new Dictionary<int, string>();

		// The last trigger set, for the host and tests.
		public string lastTrigger { get; private set; }

		public void SetLayerWeight(int layerIndex, float weight)
		{
			layerWeights[layerIndex] = weight;
		}

		public void SetTrigger(string name)
		{
			lastTrigger = name;
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			string s;
			return new AnimatorStateInfo(stateNames.TryGetValue(layerIndex, out s) ? s : "");
		}

		// Not Unity API: the host or a test says which state a layer is in.
		public void SetStateName(int layer, string name)
		{
			stateNames[layer] = name;
		}

		internal override void AfterClone()
		{
			layerWeights = new Dictionary<int, float>(layerWeights);
			bools = new Dictionary<string, bool>(bools);
			stateNames = new Dictionary<int, string>(stateNames);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string stateName;

		internal AnimatorStateInfo(string stateName)
		{
			this.stateName = stateName;
		}

		public bool IsName(string name)
		{
			return stateName == name;
		}
	}

	public class Animation : Behaviour
	{
	}
}
