// Stand-in for the Unity engine, not the engine: renderers, text, sound and particles keep what is set
// and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public Material(string name) => this.name = name;
    }

    public class Renderer : Component
    {
        private Material _instance;

        public bool enabled = true;
        public Material sharedMaterial = new Material("Default-Material");

        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material =>
            _instance ??= new Material(sharedMaterial.name + " (Instance)") { color = sharedMaterial.color };
    }

    public sealed class LineRenderer : Renderer
    {
        private readonly Vector3[] _positions = new Vector3[2];

        public Color startColor;
        public Color endColor;

        public void SetPosition(int index, Vector3 position) => _positions[index] = position;

        public Vector3 GetPosition(int index) => _positions[index];
    }

    public sealed class TextMesh : Component
    {
        public string text;
    }

    public sealed class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public sealed class ParticleSystem : Component
    {
        public float gravityModifier;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.UI
{
    public sealed class Text : Behaviour
    {
        public string text;
    }

    public sealed class Button : Behaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public sealed class ButtonClickedEvent
        {
            private readonly List<System.Action> _listeners = new List<System.Action>();

            public void AddListener(System.Action call) => _listeners.Add(call);

            /// <summary>Presses the button: the host's click.</summary>
            public void Invoke() => _listeners.ForEach(l => l());
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The current scene goes at the end of the frame, and the scene at buildIndex is built.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
    }
}
