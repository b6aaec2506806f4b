// Stand-in for UnityEngine.UI.ScrollRect: holds its settings; scrolling is not simulated.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		private float m_Elasticity = 0.1f;
		public float elasticity { get { return m_Elasticity; } set { m_Elasticity = value; } }
	}
}
