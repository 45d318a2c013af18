/*
 * Works as the same drop target as DropZone, but for DraggableTut cards, with the same placeholder
 * and parent handoff.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DropZoneTut : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler {
	
	[SerializeField]
	public int max_size;

	public void OnPointerEnter(PointerEventData eventData) {
		
		if (eventData.pointerDrag == null) {
			return;
		}
		
		DraggableTut d = eventData.pointerDrag.GetComponent<DraggableTut>();
		if (d != null) {
			d.placeholderParent = this.transform;
		}
	}
	
	public void OnPointerExit(PointerEventData eventData) {
		
		if (eventData.pointerDrag == null) {
			return;
		}
		
		DraggableTut d = eventData.pointerDrag.GetComponent<DraggableTut>();
		
		if (d != null && d.placeholderParent == this.transform) {
			d.placeholderParent = d.parentToReturnTo;
		}
	}
	
	public void OnDrop(PointerEventData eventData) {
		DraggableTut d = eventData.pointerDrag.GetComponent<DraggableTut>();
		if (d != null) {
			d.parentToReturnTo = this.transform;
		}
	}
	
	/// <summary>
	/// The test is strictly greater because a dragged card's placeholder is counted: with max_size
	/// 7, seven cards plus the placeholder make eight, which is full.
	/// </summary>
	public bool isFull(){
		return this.transform.childCount > max_size;
	}
}
