/*
 * Stand-in for Unity's built-in components: renderers and materials (each Renderer has its own
 * material), Camera, Light, audio (AudioSource, AudioListener), Animator (which logs each state
 * it plays), ParticleSystem, CanvasGroup, RectTransform, and physics. Physics moves each Rigidbody
 * by its velocity, with gravity while useGravity is set; where the bounds of two enabled colliders
 * overlap (boxes and spheres, by world position and scale, without rotation) and one has a
 * Rigidbody, it sends OnTriggerEnter/Exit to both objects when either is a trigger, else
 * OnCollisionEnter/Exit to both and stops the bodies.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material ownMaterial;
        public Material material { get => ownMaterial ??= new Material(); set => ownMaterial = value; }
        internal void CopyMaterial() => ownMaterial = new Material { color = material.color, mainTexture = material.mainTexture };
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor = Color.black;
    }

    public class Light : Behaviour { public Color color = Color.white; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets isPlaying, and nothing is heard; isPlaying stays true until Pause or Stop
        /// is called, unlike Unity, where it turns false once a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener { public static float volume = 1f; }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string state;
        /// <summary>
        /// Play only stores the state name and logs a line, and no animation runs, unlike Unity's
        /// Animator, which plays the state.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName;
            Host.Log("animation: " + gameObject.name + " " + stateName);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public Color startColor = Color.white;
        /// <summary>
        /// Play only sets a flag; nothing is emitted, and isPlaying never turns false again, unlike
        /// Unity, where a non-looping system stops after its duration.
        /// </summary>
        public void Play() => isPlaying = true;
        public MainModule main => new MainModule { system = this };

        public struct MainModule
        {
            internal ParticleSystem system;
            public MinMaxGradient startColor { get => new MinMaxGradient(system.startColor); set => system.startColor = value.color; }
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class RectTransform : Component
    {
        public Vector3 anchoredPosition3D;
        public Vector2 sizeDelta;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal abstract Vector3 HalfSize { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize
        {
            // Half sizes come from the world scale along the world axes, so a rotated box is
            // treated as if it were unrotated, unlike Unity's box colliders, which follow the
            // object's rotation.
            get { Vector3 s = Vector3.Scale(transform.lossyScale, size) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
        internal override Vector3 HalfSize => Vector3.one * WorldRadius;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        const float Skin = 1e-4f;

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 ca = a.WorldCenter, cb = b.WorldCenter;
            if (a is SphereCollider sa && b is SphereCollider sb)
                return (ca - cb).magnitude < sa.WorldRadius + sb.WorldRadius - Skin;
            if (a is BoxCollider && b is SphereCollider) (a, b, ca, cb) = (b, a, cb, ca);
            Vector3 ha = a.HalfSize, hb = b.HalfSize;
            if (a is SphereCollider s)
            {
                Vector3 d = new Vector3(Clamp(ca.x - cb.x, hb.x), Clamp(ca.y - cb.y, hb.y), Clamp(ca.z - cb.z, hb.z));
                return (ca - cb - d).magnitude < s.WorldRadius - Skin;
            }
            return Math.Abs(ca.x - cb.x) < ha.x + hb.x - Skin && Math.Abs(ca.y - cb.y) < ha.y + hb.y - Skin
                && Math.Abs(ca.z - cb.z) < ha.z + hb.z - Skin;
        }
        static float Clamp(float v, float h) => Math.Max(-h, Math.Min(h, v));

        /// <summary>OnTrigger or OnCollision Enter/Exit to both objects; a collision stops the bodies.</summary>
        static void Notify(Collider a, Collider b, string phase)
        {
            if (a == null || b == null || !a.enabled || !b.enabled) return;
            if (a.isTrigger || b.isTrigger)
            {
                Host.SendAll(a.gameObject, "OnTrigger" + phase, b);
                Host.SendAll(b.gameObject, "OnTrigger" + phase, a);
                return;
            }
            if (phase == "Enter")
                foreach (Collider c in new[] { a, b })
                    if (c.attachedRigidbody is Rigidbody rb) rb.velocity = Vector3.zero;
            Host.SendAll(a.gameObject, "OnCollision" + phase, new Collision { collider = b });
            Host.SendAll(b.gameObject, "OnCollision" + phase, new Collision { collider = a });
        }

        internal static void Step()
        {
            var live = Host.objects.Where(o => o.activeInHierarchy).ToList();
            foreach (Rigidbody rb in live.SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
            {
                if (rb.useGravity) rb.velocity += gravity * Time.fixedDeltaTime;
                rb.transform.position += rb.velocity * Time.fixedDeltaTime;
            }
            var colliders = live.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            var bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((bodies[i] != null || bodies[j] != null) && bodies[i] != bodies[j] && Overlap(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in now)
                if (!contacts.Contains((a, b))) Notify(a, b, "Enter");
            foreach (var (a, b) in contacts)
                if (!now.Contains((a, b))) Notify(a, b, "Exit");
            contacts = now;
        }
    }
}
