using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Helpers for building scenes as Unity's scene files hold them: objects, components, the
    /// fields set in the inspector and the buttons' persistent calls.
    /// </summary>
    public static class SceneBuilder
    {
        public static GameObject Child(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            return Child(name, parent).AddComponent<T>();
        }

        /// <summary>Adds T on a new object and fills its empty UI fields.</summary>
        public static T Make<T>(string name, Transform parent = null, params string[] skip) where T : Component
        {
            return Fill(Add<T>(name, parent), skip);
        }

        /// <summary>
        /// Gives each empty Text, Image, Button, Slider, InputField, GameObject or Transform field
        /// a child object named after the field.
        /// </summary>
        public static T Fill<T>(T component, params string[] skip) where T : Component
        {
            var fields = component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !skip.Contains(f.Name));
            foreach (var f in fields)
            {
                if (f.GetValue(component) is Object o && o) continue;
                var type = f.FieldType;
                if (type == typeof(GameObject)) f.SetValue(component, Child(f.Name, component.transform));
                else if (type == typeof(Transform) || type == typeof(RectTransform)) f.SetValue(component, Child(f.Name, component.transform).transform);
                else if (type == typeof(Text) || type == typeof(Image) || type == typeof(Button) || type == typeof(Slider) || type == typeof(InputField))
                    f.SetValue(component, Child(f.Name, component.transform).AddComponent(type));
            }
            return component;
        }

        /// <summary>Sets a field by name, as the inspector sets private serialized fields.</summary>
        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        public static void OnClick(Button button, UnityAction call)
        {
            button.onClick.AddPersistentListener(call);
        }

        /// <summary>A button under parent that hides the panel, as a close button's persistent call.</summary>
        public static Button CloseButton(GameObject panel, string name = "CloseButton")
        {
            var button = Add<Button>(name, panel.transform);
            OnClick(button, () => panel.SetActive(false));
            return button;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Resources.Load<T>(path);
        }
    }
}
