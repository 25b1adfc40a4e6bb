// A stand-in for the Unity engine, not the engine itself: camera, sprites, sound, UI text and
// pointer events. Nothing is drawn or heard; clips are blank placeholders.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    // A name and a length in seconds, no samples.
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length){ this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0;
            isPlaying = clip != null;
        }

        public void Pause() => isPlaying = false;

        // Frames advance the clip until its length has played.
        internal void step()
        {
            if (isPlaying && (time += PlayerLoop.delta) >= clip.length){
                isPlaying = false;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
