// Plain stand-in for Unity's UI slider, scene manager and Input System callback context (not Unity
// itself), as far as the game's scripts use them.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
        public float maxValue;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>A scene load takes effect at the end of the step: every object is destroyed.</summary>
    public static class SceneManager
    {
        internal static string active = "", pending;

        public static void LoadScene(string sceneName) => pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Performed, Canceled }

    public class InputAction
    {
        /// <summary>Made by the host with the action's value and phase.</summary>
        public struct CallbackContext
        {
            readonly object value;
            readonly InputActionPhase phase;

            public CallbackContext(object value, InputActionPhase phase)
            {
                this.value = value;
                this.phase = phase;
            }

            public bool performed => phase == InputActionPhase.Performed;
            public T ReadValue<T>() => (T)value;
        }
    }
}
