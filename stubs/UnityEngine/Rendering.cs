// Stand-in for the Unity engine's screen side: the camera, renderers, text, canvas groups, particle
// systems, and the attributes the scripts carry. Nothing is drawn. See README.md.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Orthographic, size 5, on a 1920x1080 screen with the camera's position at its centre.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            const float pixelsPerUnit = 1080 / (2 * 5f);
            Vector3 offset = position - transform.position;
            return new Vector3(960 + offset.x * pixelsPerUnit, 540 + offset.y * pixelsPerUnit, offset.z);
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    /// <summary>
    /// A play lasts duration seconds of game time.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        bool playing;
        float startTime;

        public bool isPlaying { get { return playing && Time.time < startTime + duration; } }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class SpaceAttribute : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
