/// <summary>
/// When selected with true, asks the PanelPushScript on ToolSetPanel to show ToolPanel, or to show
/// null if ShowPanel is false; false does nothing.
/// </summary>
[System.Serializable]
public class ToolButtonScript
: UnityEngine.MonoBehaviour
{
	public UnityEngine.RectTransform ToolPanel;
	public UnityEngine.RectTransform ToolSetPanel;
	public bool ShowPanel;
	public ToolButtonScript()
	{
		// Default before Unity applies the serialized value.
		ShowPanel = true;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void SelectThisTool(bool bol)
	{
		if ((bol))
		{
			if (ShowPanel)
			{
				((PanelPushScript) ToolSetPanel.GetComponent(typeof(PanelPushScript))).ShowPanel(ToolPanel);
			}
			else
			{
				((PanelPushScript) ToolSetPanel.GetComponent(typeof(PanelPushScript))).ShowPanel(null);
			}
		}
	}
}
