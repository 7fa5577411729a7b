/*
 * Passes press and drag events from this widget on to a UIXTable, searched for among the parents
 * if none is assigned, and to a ForwardDragEvents on that table.
 */
using UnityEngine;

[AddComponentMenu("Scripts/UI/Drag XTable")]
[ExecuteInEditMode]
public class UIDragXTable : MonoBehaviour
{
	public UIXTable draggableTable;
	
	private ForwardDragEvents forward;

    void Start()
    {
		if(draggableTable == null){
			draggableTable = NGUITools.FindInParents<UIXTable>(gameObject);
			
			// The forwarder is looked up only when the table was found automatically, so an
			// assigned table gets no extra forwarding.
			if(draggableTable != null)
				forward = draggableTable.GetComponent<ForwardDragEvents>();
		}
    }	
	
	private void OnPress(bool pressed)
	{
		// Events are dropped while this component is disabled or its object is inactive.
		if (enabled && gameObject.activeSelf && draggableTable != null){
			draggableTable.OnPress(pressed);
			
			if(forward != null)
				forward.OnPress(pressed);
		}
	}

	private void OnDrag(Vector2 delta)
	{
		if (enabled && gameObject.activeSelf && draggableTable != null){
			draggableTable.OnDrag(delta);
			
			if(forward != null)
				forward.OnDrag(delta);
		}
	}
}
