// Stand-in for the Unity engine: renderers, text, animation, audio, colliders and the character controller.
using System.Collections.Generic;
using M = System.MathF;

namespace UnityEngine
{
    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
    }

    public class Renderer : Component
    {
        public Material material { get; } = new Material();
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    // There are no clips: a clip started plays for clipLength seconds, then stops.
    public class Animation : Behaviour
    {
        public static float clipLength = 0.5f;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string clip;
        float end;

        public string playing => Time.time < end ? clip : null;
        /// <summary>
        /// An unknown name creates a new state here, where Unity gives null for a clip the
        /// Animation doesn't hold.
        /// </summary>
        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState();
        public bool IsPlaying(string name) => playing == name;

        public void Play(string name)
        {
            if (IsPlaying(name)) return;
            clip = name;
            end = Time.time + clipLength;
        }

        /// <summary>
        /// fadeLength is ignored and the clip starts at once, where Unity blends it in over
        /// fadeLength seconds.
        /// </summary>
        public void CrossFade(string name, float fadeLength) => Play(name);

        public void Rewind(string name)
        {
            if (IsPlaying(name)) end = Time.time + clipLength;
        }
    }

    // There are no clips: a source plays until it is stopped.
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Vector3 Center => transform.position;
        internal virtual Vector3 Half => new Vector3(0.5f, 0.5f, 0.5f);

        // Axis-aligned boxes that overlap by more than a hair.
        internal bool Overlaps(Vector3 center, Vector3 half, int skipAxis = -1)
        {
            for (int i = 0; i < 3; i++)
                if (i != skipAxis && M.Abs(center[i] - Center[i]) >= half[i] + Half[i] - 1e-4f) return false;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Center => transform.position + center;
        internal override Vector3 Half => size * 0.5f;
    }

    // Its box is height tall and one unit wide around position + center.
    public class CharacterController : Collider
    {
        public float height = 2;
        public Vector3 center;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }
        readonly List<Collider> inside = new List<Collider>();
        internal override Vector3 Center => transform.position + center;
        internal override Vector3 Half => new Vector3(0.5f, height / 2, 0.5f);

        static List<BoxCollider> Boxes()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (GameObject g in Engine.objects)
                if (g.activeSelf && !g.destroyed)
                    foreach (Component c in g.components)
                        if (c is BoxCollider b && b.enabled && !b.destroyed) boxes.Add(b);
            return boxes;
        }

        // Moves axis by axis, stopped by solid boxes; then sends OnTriggerEnter for each trigger entered.
        public void Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            Vector3 p = start;
            List<BoxCollider> boxes = Boxes();
            foreach (BoxCollider b in boxes)
            {
                // A box that sinks into the ground, as after crouching, is lifted onto it.
                float top = b.Center.y + b.Half.y, bottom = p.y + center.y - Half.y;
                if (!b.isTrigger && b.Overlaps(p + center, Half) && top < p.y + center.y) p.y += top - bottom;
            }
            isGrounded = false;
            for (int axis = 0; axis < 3; axis++)
            {
                float d = motion[axis], near = p[axis] + center[axis];
                foreach (BoxCollider b in boxes)
                {
                    if (b.isTrigger || b.gameObject == gameObject || !b.Overlaps(p + center, Half, axis)) continue;
                    float face = d > 0 ? b.Center[axis] - b.Half[axis] - Half[axis] : b.Center[axis] + b.Half[axis] + Half[axis];
                    if (d > 0 && face >= near - 1e-3f && face < near + d) d = face - near;
                    if (d < 0 && face <= near + 1e-3f && face > near + d)
                    {
                        d = face - near;
                        if (axis == 1) isGrounded = true;
                    }
                }
                p[axis] += d;
            }
            transform.position = p;
            velocity = Time.deltaTime > 0 ? (p - start) * (1 / Time.deltaTime) : Vector3.zero;

            foreach (BoxCollider b in boxes)
            {
                if (!b.isTrigger || b.gameObject == gameObject) continue;
                // Leaving a trigger only drops it from the list: no OnTriggerExit is sent, unlike
                // Unity.
                if (!b.Overlaps(p + center, Half)) inside.Remove(b);
                else if (!inside.Contains(b))
                {
                    inside.Add(b);
                    gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", this);
                }
            }
        }
    }
}
