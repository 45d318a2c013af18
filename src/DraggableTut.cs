/*
 * Does the same card drag and drop as Draggable, paired with DropZoneTut, except that a card can
 * be placed only once. When a drag ends with the card under a parent other than the one it started
 * in, the card locks itself and calls dropCard on the TutorialController.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DraggableTut : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	/// <summary>
	/// Becomes true after the first drop into another parent and is never cleared here.
	/// </summary>
	bool isSet = false;
	[SerializeField]
	public GameObject tutController;

	public Transform parentToReturnTo = null;
	public Transform placeholderParent = null;
	public Transform originalParent = null;
	GameObject placeholder = null;
	
	public void OnBeginDrag(PointerEventData eventData) {
		if (!isSet){
			placeholder = new GameObject();
			placeholder.transform.SetParent(this.transform.parent);
			LayoutElement le = placeholder.AddComponent<LayoutElement>();
			le.preferredWidth = this.GetComponent<LayoutElement>().preferredWidth;
			le.preferredHeight = this.GetComponent<LayoutElement>().preferredHeight;
			le.flexibleWidth = 0;
			le.flexibleHeight = 0;
			
			placeholder.transform.SetSiblingIndex(this.transform.GetSiblingIndex()); //and pos
			
			originalParent = this.transform.parent;
			this.parentToReturnTo = this.transform.parent;
			this.placeholderParent = this.parentToReturnTo;
			
			this.transform.SetParent(this.transform.parent.parent);
			
			GetComponent<CanvasGroup>().blocksRaycasts = false;
		} else {
			// Clearing pointerDrag ends the gesture, so the event system sends this card no drag
			// or end-drag calls and the placeholder is never used.
			eventData.pointerDrag = null;
		}
	}
	
	public void OnDrag(PointerEventData eventData) {
		this.transform.position = eventData.position;
		
		if (placeholder.transform.parent != placeholderParent) {
			placeholder.transform.SetParent(placeholderParent);
		}
		
		int newSiblingIndex = placeholderParent.childCount;
		
		for (int i = 0; i < placeholderParent.childCount; i++) {
			
			if (this.transform.position.x < placeholderParent.GetChild(i).position.x) {
				
				newSiblingIndex = i;
				
				if (placeholder.transform.GetSiblingIndex() < newSiblingIndex) {
					newSiblingIndex--;
				}
				
				break;
			}
		}
		placeholder.transform.SetSiblingIndex(newSiblingIndex);
	}
	
	public void OnEndDrag(PointerEventData eventData) {
		
		//placeholder if NOT full
		if (!placeholderParent.GetComponent<DropZoneTut>().isFull()) { 
			this.transform.SetParent(this.parentToReturnTo);
			this.transform.SetSiblingIndex(placeholder.transform.GetSiblingIndex());
			Destroy(this.placeholder);
		} else { 
			int placeholderIndex = placeholder.transform.GetSiblingIndex(); //original position - accounts for 7 hand limits and 1 addition
			int maxSize = placeholderParent.GetComponent<DropZoneTut>().max_size;
			Destroy(this.placeholder);
			
			Transform out_of_bounds;
			// When the zone is over max_size, the child right after the placeholder goes back to
			// the original parent, or the one at max_size - 1 if the placeholder sits at or past
			// max_size, and this card takes the freed slot. Destroy is deferred to the end of the
			// frame, so the placeholder still counts in these indices. For example, with max_size
			// 7 and the placeholder at 2 among 8 children, child 3 is sent back.
			if (placeholderIndex < maxSize) {
				out_of_bounds = placeholderParent.GetChild(placeholderIndex + 1);
				out_of_bounds.SetParent(this.originalParent);
				out_of_bounds.GetComponent<CanvasGroup>().blocksRaycasts = true;
				this.transform.SetParent(this.parentToReturnTo);
				this.transform.SetSiblingIndex(placeholderIndex);
			} else {
				out_of_bounds = placeholderParent.GetChild(maxSize - 1);
				out_of_bounds.SetParent(this.originalParent);
				out_of_bounds.GetComponent<CanvasGroup>().blocksRaycasts = true;
				this.transform.SetParent(this.parentToReturnTo);
				this.transform.SetSiblingIndex(maxSize - 1);
			}
		}
		// parentToReturnTo only differs from originalParent when a DropZoneTut's OnDrop has run,
		// which happens before this end-drag call.
		if (parentToReturnTo != originalParent) {
			isSet = true;
			tutController.GetComponent<TutorialController>().dropCard();
		}		
		GetComponent<CanvasGroup>().blocksRaycasts = true;
	}
}
