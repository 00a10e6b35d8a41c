// Stand-in for UnityEngine's 2D physics, rendering, animation, audio and particle components: data only, nothing simulated or drawn.
namespace UnityEngine
{
    public enum CollisionDetectionMode2D { None, Discrete = 0, Continuous = 1 }

    /// <summary>No physics is simulated: forces change the velocity that they would give over one physics step.</summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public CollisionDetectionMode2D collisionDetectionMode;

        public void AddForce(Vector2 force) { velocity += force * (Time.fixedDeltaTime / mass); }
        public void AddTorque(float torque) { angularVelocity += torque * (Time.fixedDeltaTime / mass); }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public sealed class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public sealed class BoxCollider2D : Collider2D { }
    public sealed class PolygonCollider2D : Collider2D { }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    /// <summary>What a host hands to OnCollisionEnter2D: the other object's collider and the contact.</summary>
    public class Collision2D
    {
        public Collider2D collider;
        public Vector2 relativeVelocity;
        public ContactPoint2D[] contacts = new ContactPoint2D[0];
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
    }

    public class Joint2D : Behaviour
    {
        public Vector2 anchor;
    }

    public sealed class SliderJoint2D : Joint2D
    {
        public JointMotor2D motor;
        public bool useMotor;
        public bool useLimits;
    }

    public sealed class HingeJoint2D : Joint2D
    {
        public JointMotor2D motor;
        public bool useMotor;
        public bool useLimits;
    }

    public sealed class WheelJoint2D : Joint2D
    {
        public JointMotor2D motor;
        public bool useMotor;
    }

    /// <summary>Art: a blank placeholder unless the host gives it a name.</summary>
    public sealed class Sprite : Object { }

    public class Texture { public int width, height; }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public bool LoadImage(byte[] data) { return data != null; }
    }

    public sealed class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>Keeps the parameters the scripts set; a trigger stays set until the host reads it.</summary>
    public sealed class Animator : Behaviour
    {
        [System.NonSerialized] readonly System.Collections.Generic.Dictionary<string, int> integers = new System.Collections.Generic.Dictionary<string, int>();
        [System.NonSerialized] public readonly System.Collections.Generic.List<string> triggers = new System.Collections.Generic.List<string>();
        /// <summary>The state the animator shows; "Empty" until the host plays another.</summary>
        public string state = "Empty";

        public void SetInteger(string name, int value) { integers[name] = value; }
        public int GetInteger(string name) { return integers.TryGetValue(name, out int v) ? v : 0; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void Play(string stateName) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        internal AnimatorStateInfo(string name) { this.name = name; }
        public bool IsName(string stateName) { return name == stateName; }
    }

    public sealed class Animation : Behaviour
    {
        public int timesPlayed;
        public bool Play() { timesPlayed++; return true; }
    }

    /// <summary>Sound art: a blank placeholder of a given length.</summary>
    public sealed class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Nothing is heard: the source keeps its clip, whether it plays, and each one-shot clip it was given.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        [System.NonSerialized] public readonly System.Collections.Generic.List<AudioClip> oneShots = new System.Collections.Generic.List<AudioClip>();

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip); }
    }

    /// <summary>An effect object; no particles are emitted.</summary>
    public sealed class ParticleSystem : Component
    {
        public float startLifetime = 1f;
    }
}
