using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the card's index into the dealt deck, used to pick textures and numvals.
/// </summary>
public class CardID : MonoBehaviour {

	public int cardID;

    // Update the ID of the card
    public void setCardID(int newID)
    {
        cardID = newID;
    }
     
}
