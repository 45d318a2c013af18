/*
 * Drags a UI card out of its layout group and drops it into a DropZone. OnBeginDrag leaves a
 * same-sized placeholder in the card's slot. OnDrag moves the card with the pointer and slides the
 * placeholder within whichever parent DropZone has set. OnEndDrag puts the card in the
 * placeholder's slot, first sending one card back to the original parent if the zone is over its
 * limit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    public Transform parentToReturnTo = null;
	public Transform placeholderParent = null;
	public Transform originalParent = null;
	GameObject placeholder = null;

	public void OnBeginDrag(PointerEventData eventData) {
		// The placeholder copies the card's preferred size with no flex, so the layout group keeps
		// a gap exactly the card's size.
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

		// With raycasts off, the pointer reaches the zones under the card, so their enter, exit
		// and drop handlers fire.
		GetComponent<CanvasGroup>().blocksRaycasts = false;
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
					// The children are counted with the placeholder still among them, so one is
					// taken off when the placeholder sits to the left. For example, with children
					// A, P, B, C and the card left of C, i is 3; P's index 1 is smaller, so P
					// moves to 2, just after B.
					newSiblingIndex--;
				}
				
				break;
			}
		}
		placeholder.transform.SetSiblingIndex(newSiblingIndex);
	}

	public void OnEndDrag(PointerEventData eventData) {

		//placeholder if NOT full
		if (!placeholderParent.GetComponent<DropZone>().isFull()) { 
			this.transform.SetParent(this.parentToReturnTo);
			this.transform.SetSiblingIndex(placeholder.transform.GetSiblingIndex());
			Destroy(this.placeholder);
		} else { 
			int placeholderIndex = placeholder.transform.GetSiblingIndex(); //orignal position - accounts for 7 hand limits and 1 addition
			int maxSize = placeholderParent.GetComponent<DropZone>().max_size;
			Destroy(this.placeholder);

			Transform out_of_bounds;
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
			Debug.Log("ELSE");
		}
		
		GetComponent<CanvasGroup>().blocksRaycasts = true;
	}
}
