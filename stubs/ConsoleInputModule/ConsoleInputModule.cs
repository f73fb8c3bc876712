// Stand-in for UnityEngine.EventSystems.ConsoleInputModule (console platform input module): the
// gamepad input module that InputEventManager switches with the standalone one. It keeps its flag.
namespace UnityEngine.EventSystems
{
    public class ConsoleInputModule : MonoBehaviour
    {
        public bool forceModuleActive;
    }
}
