// Stand-in for UnityEngine.EventSystems (Unity engine): the game only names the namespace, so it
// holds just the EventSystem component, which does nothing here (input comes from the host).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
