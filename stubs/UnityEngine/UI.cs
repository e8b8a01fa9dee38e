// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events), the EventSystem
// (UnityEngine.EventSystems) and scene loading (UnityEngine.SceneManagement).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Persistent calls are the ones a scene holds (set in the inspector); RemoveAllListeners
    /// leaves them, as in Unity, and Invoke calls them before the runtime listeners.
    /// </summary>
    public abstract class UnityEventBase<TAction> where TAction : class
    {
        private readonly List<TAction> _persistent = new List<TAction>();
        private readonly List<TAction> _listeners = new List<TAction>();

        public void AddListener(TAction call) { _listeners.Add(call); }
        public void RemoveAllListeners() { _listeners.Clear(); }

        /// <summary>What the inspector does when a call is wired in a scene.</summary>
        public void AddPersistentListener(TAction call) { _persistent.Add(call); }

        protected IEnumerable<TAction> Calls()
        {
            var calls = new List<TAction>(_persistent);
            calls.AddRange(_listeners);
            return calls;
        }
    }

    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke()
        {
            foreach (var call in Calls()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0)
        {
            foreach (var call in Calls()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>
        /// This stub never clears current; in Unity, a disabled EventSystem drops out of the set
        /// that current is taken from.
        /// </summary>
        protected void OnEnable()
        {
            if (current == null) current = this;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        /// <summary>
        /// This stub stores any fillAmount as given; Unity's Image clamps it to the range 0 to 1.
        /// </summary>
        public float fillAmount { get; set; } = 1f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float _value, _minValue, _maxValue = 1f;

        public float minValue
        {
            get { return _minValue; }
            set { _minValue = value; this.value = _value; }
        }

        public float maxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; this.value = _value; }
        }

        /// <summary>
        /// Turning wholeNumbers on does not round the stored value in this stub; Unity's Slider
        /// re-applies the current value when the flag changes.
        /// </summary>
        public bool wholeNumbers { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>Kept between minValue and maxValue; a change is reported to onValueChanged.</summary>
        public float value
        {
            get { return _value; }
            set
            {
                var v = Mathf.Clamp(wholeNumbers ? (float)System.Math.Round(value) : value, _minValue, _maxValue);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public string text { get; set; } = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are the host's builders (Engine.RegisterScene); a load happens at a later frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName, 1, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            Engine.RequestScene(sceneName, 2, operation);
            return operation;
        }
    }
}
