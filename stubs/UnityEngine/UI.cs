// Stand-in for Unity's UI package (UnityEngine.UI): buttons, toggles, images and labels that keep
// their state; the host holds a button down by setting held.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool held;

        protected virtual void Start() { }
        protected bool IsPressed() => held;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable { public bool isOn; }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color;
        public float fillAmount = 1f;
    }

    public class Text : MonoBehaviour { public string text = ""; }
}
