// Stand-in for the Unity engine's built-in components and assets (UnityEngine): transforms with
// parent-child maths, camera, light, sprites, materials, animator and audio. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentT;

        internal IEnumerable<Transform> Tree()
        {
            yield return this;
            foreach (Transform child in children.ToArray())
                foreach (Transform t in child.Tree()) yield return t;
        }

        internal Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition);
            set
            {
                if (parentT == null) { localPosition = value; return; }
                Vector3 s = parentT.lossyScale, p = parentT.rotation.Inverse * (value - parentT.position);
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : parentT.rotation.Inverse * value;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 s = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(scale.x / s.x, scale.y / s.y, scale.z / s.z);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
    }

    public class RectTransform : Transform
    {
        /// <summary>The rectangle's width and height.</summary>
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => FindObjectOfType<Camera>() is Camera c && c.gameObject.CompareTag("MainCamera") ? c : null;
    }

    public class Light : Component
    {
        public float intensity = 1;
    }

    public class Sprite : Object { }

    public class Material
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => properties[name] = value;
        public float GetFloat(string name) => properties.TryGetValue(name, out object v) && v is float f ? f : 0;
        public void SetColor(string name, Color value) => properties[name] = value;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        Material own;

        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material => own ??= new Material();
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Component
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        float until = -1;

        /// <summary>True for the clip's length of game time after Play.</summary>
        public bool isPlaying => Time.time < until;

        public void Play() => until = Time.time + (clip ? clip.length : 0);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}
