// Stand-in for UnityEngine.EventSystems: UIBehaviour (base of the UI components) and the event data handed to UI handlers.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
	}
}
