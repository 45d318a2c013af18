/*
 * Marks a UI area as a target for Draggable cards: while a card is dragged over it, the card's
 * placeholder moves here, and a drop here makes it the card's new parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DropZone : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler {

	[SerializeField]
	public int max_size;

	public void OnPointerEnter(PointerEventData eventData) {
		
		if (eventData.pointerDrag == null) {
			return;
		}
		
		Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
		if (d != null) {
			d.placeholderParent = this.transform;
		}
	}
	
	public void OnPointerExit(PointerEventData eventData) {
		
		if (eventData.pointerDrag == null) {
			return;
		}
		
		Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
		
		// Resets only if this zone still holds the placeholder, so leaving after entering another
		// zone keeps that zone's claim.
		if (d != null && d.placeholderParent == this.transform) {
			d.placeholderParent = d.parentToReturnTo;
		}
	}
	
	public void OnDrop(PointerEventData eventData) {
		Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
		
		if (d != null) {
			d.parentToReturnTo = this.transform;
		}
	}
	
	public bool isFull(){
		return this.transform.childCount > max_size;
	}
}
