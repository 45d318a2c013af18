/*
 * Drives a scripted card-baseball tutorial as a step machine. tutStep indexes tutTexts, which has
 * fifteen entries numbered 0 to 14. nextStep and backStep move tutStep, send the text to tutText1
 * or tutText2, and toggle the back and next buttons of both panels. UpdateGame, OnHit and runBases
 * act only at particular steps, switch panels and then call nextStep themselves, so the player
 * advances by doing the prompted action. dropCard unlocks cards for dragging one at a time, the
 * diamond image is drawn from the bases array, and moving past the last step loads scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{
    [SerializeField] GameObject panel;
    [SerializeField] GameObject plPanel;
    [SerializeField] GameObject hand;
    [SerializeField] GameObject move;
    [SerializeField] GameObject button;
    [SerializeField] GameObject button2;

    [SerializeField] GameObject field;
    [SerializeField] GameObject next;
    [SerializeField] GameObject result;

    [SerializeField] GameObject hittext;
    [SerializeField] GameObject status;

    [SerializeField] GameObject hitzone1;
    [SerializeField] GameObject hitzone2;
    [SerializeField] GameObject hitcontinue;
    [SerializeField] Sprite[] baseImages;

    [SerializeField] GameObject innPanel;
    [SerializeField] GameObject innButton;
    [SerializeField] GameObject innMarker;

    [SerializeField] GameObject tutText1;
    [SerializeField] GameObject tutText2;

    [SerializeField] GameObject tutPanel1;
    [SerializeField] GameObject tutPanel2;

    [SerializeField] GameObject tutNextButton1;
    [SerializeField] GameObject tutPrevButton1;
    [SerializeField] GameObject tutNextButton2;
    [SerializeField] GameObject tutPrevButton2;

    [SerializeField] GameObject[] tutCards;

    private int playerScore;
    private int aiScore;
    private int strikes;
    private int outs;
    /// <summary>
    /// Starts at -1 so that the first dropCard call brings it to index 0.
    /// </summary>
    private int numDropped = -1;
    private int inning = 1;
    private int max_innings = 9;
    /// <summary>
    /// Each entry is '0' or '1' for an empty or occupied first, second and third base, and
    /// updateBaseImage reads them as bits.
    /// </summary>
    private char[] bases = new char[] { '0', '0', '0' };
    private int tutStep;

    private string[] tutTexts = { "In this game each player's deck consists of 14 cards and for each at bat you will draw a new hand of 7 cards as shown below.", "Each turn, you and your opponent each play a card, with the fielding team's card representing the strike and the batting team's card representing a swing.", "Each card depicts the strikezone with the colored or shaded area representing the area targeted by the swing or pitch.", "You're up to bat. Let's try to swing for the fences. Drag the leftmost card in your hand (below) to the playzone (left) and hit 'Confirm' to lock in your selection.", "Congrats, you managed to hit the pitch. This is because there is overlap between the area targeted by the pitch and the swing.", "If there was no overlap then it would count as a strike and you would continue swinging with the same hand until you got a hit or three strikes.", "Next we need to see how far the ball will go. Hit the 'Continue' button and we will go over how bases are earned.", "Now in this second phase each player will play a set of four cards. Let's do this now by dragging the leftmost card in your hand to the zone at the top of the screen four times, then hit 'Confirm'.", "Now that each player has revealed their four cards we resolve each vertical pair from left to right using the same system of overlap.", "If the first (leftmost) pair of cards results in a 'strike' then the result would be an out, representing a pop fly or a ground out.", "Here the first two pairs are both 'hits' and the third is a 'strike', so this counts as a double (two bases run) even though the fourth pair is a 'hit'.", "If the third pair was a 'hit' instead we would have successfully knocked it out of the park with a home run.", "Lastly let's take a quick look at the right side. The baseball diamond indicates where runners are on base with a yellow circle.", "In the top right we can see the current score (player - opponent), and the current number of strikes and outs. The inning is the top of ('^') the first.", "That covers all of the mechanics of Baseball W.A.R., hit next to return to the menu and try a full game." };

    // Start is called before the first frame update
    void Start()
    {

    }

    void updateScore()
    {
        status.GetComponent<Text>().text = "Score: " + playerScore + " - " + aiScore + "\nStrikes: " + strikes + "\nOuts: " + outs;
    }

    public void UpdateGame()
    {
        // Acts only at step 3, once a card has been dropped into plPanel. The outcome is fixed to
        // "Hit!", and nextStep then moves to step 4, whose text goes to tutText2.
        if (plPanel.transform.childCount > 0 && tutStep == 3)
        {
            panel.SetActive(true);
            button.SetActive(false);
            result.SetActive(true);
            result.GetComponent<Text>().text = "Hit!";
            button2.SetActive(true);
            tutPanel1.SetActive(false);
            tutPanel2.SetActive(true);
            nextStep();
        }
    }

    public void OnHit()
    {
        // Only the Continue press at step 6 counts. nextStep switches both back buttons on, so the
        // panel-1 back button is hidden again afterwards. At step 7 the player drags cards,
        // starting with tutCards[0], which is made draggable and tinted white here.
        if (tutStep == 6)
        {
            plPanel.SetActive(false);
            panel.SetActive(false);
            button2.SetActive(false);
            result.SetActive(false);
            hitzone1.SetActive(true);
            hitcontinue.SetActive(true);
            tutPanel1.SetActive(true);
            tutPanel2.SetActive(false);
            nextStep();
            tutPrevButton1.SetActive(false);
            tutCards[0].AddComponent(typeof(DraggableTut));
            tutCards[0].GetComponent<DraggableTut>().tutController = this.gameObject;
            tutCards[0].GetComponent<Image>().color = Color.white;
        }
    }

    public void runBases()
    {
        // Waits until exactly four cards sit in hitzone1. After nextStep reaches step 8, the back
        // button on panel 2 is hidden again and its next button is re-enabled.
        if (hitzone1.transform.childCount == 4)
        {
            hitzone2.SetActive(true);
            hittext.SetActive(true);
            advanceRunners(2);
            updateBaseImage();
            next.SetActive(true);
            tutPanel2.SetActive(true);
            tutPanel1.SetActive(false);
            nextStep();
            tutPrevButton2.SetActive(false);
            tutNextButton2.SetActive(true);
            hitcontinue.SetActive(false);
        }
    }

    void advanceRunners(int run)
    {
        // Sets the fixed outcome: a single runner on second, labelled a double to match the
        // tutorial text.
        bases[0] = '0';
        bases[1] = '1';
        bases[2] = '0';
        hittext.GetComponent<Text>().text = "Double";
    }

    public void closeInnPanel()
    {
        if (inning <= max_innings)
        {
            innPanel.SetActive(false);
            tutPanel1.SetActive(true);
            tutText1.GetComponent<Text>().text = tutTexts[tutStep];
        }
        else
        {
            SceneManager.LoadScene(0);
        }
    }

    void updateBaseImage()
    {
        // The bases form a three-bit index, with first = 1, second = 2 and third = 4. A runner
        // only on second gives 0 + 2 + 0, which selects baseImages[2], so baseImages needs sprites
        // for indices 0 to 7.
        int base1 = (int)char.GetNumericValue(bases[0]);
        int base2 = (int)char.GetNumericValue(bases[1]) * 2;
        int base3 = (int)char.GetNumericValue(bases[2]) * 4;
        field.GetComponent<SpriteRenderer>().sprite = baseImages[base1 + base2 + base3];
    }

    public void nextStep()
    {
        // The last text is at index 14, so pressing next there loads scene 0 instead of reading
        // past the array.
        if (tutStep < 14)
        {
            // Leaving step 8, both step-1 buttons are hidden; step 9 still has its back button.
            if (tutStep == 8)
            {
                tutNextButton1.SetActive(false);
                tutPrevButton1.SetActive(false);
                tutPrevButton2.SetActive(true);
            }
            else
            {
                tutPrevButton1.SetActive(true);
                tutPrevButton2.SetActive(true);
            }
            tutStep++;
            // Steps 0 to 3 and step 7 show their text in tutText1, and every other step uses
            // tutText2.
            if (tutStep < 4 || tutStep == 7)
            {
                tutText1.GetComponent<Text>().text = tutTexts[tutStep];
            }
            else
            {
                tutText2.GetComponent<Text>().text = tutTexts[tutStep];
            }
            // At step 3 next is hidden, so the player must drag a card and UpdateGame advances
            // instead.
            if (tutStep == 3)
            {
                tutNextButton1.SetActive(false);
            }
            if (tutStep == 4)
            {
                tutPrevButton2.SetActive(false);
            }
            // At step 6 only the Continue press, handled by OnHit, moves the tutorial on.
            if (tutStep == 6)
            {
                tutNextButton2.SetActive(false);
            }
        }
        else
        {
            SceneManager.LoadScene(0);
        }
    }

    public void backStep()
    {
        // There is no lower bound check. Going back relies on the back buttons being hidden at
        // steps 0, 4 and 8, which is where each section starts.
        tutStep--;
        if (tutStep < 4)
        {
            tutText1.GetComponent<Text>().text = tutTexts[tutStep];
        }
        else
        {
            tutText2.GetComponent<Text>().text = tutTexts[tutStep];
        }
        // Going back always leaves a step the player can move forward from, so both next buttons
        // are shown.
        tutNextButton1.SetActive(true);
        tutNextButton2.SetActive(true);
        if (tutStep == 0 || tutStep == 4 || tutStep == 8)
        {
            tutPrevButton1.SetActive(false);
            tutPrevButton2.SetActive(false);
        }
    }

    public void dropCard()
    {
        // The counter advances on every call, even before step 7, so which card is unlocked
        // depends on earlier drops. For example, after one earlier drop the next three calls
        // unlock tutCards[1] to tutCards[3], and a fourth call sets numDropped to 4 and unlocks
        // nothing.
        numDropped++;
        if (tutStep > 6 && numDropped < 4)
        { 
            tutCards[numDropped].AddComponent(typeof(DraggableTut));
            tutCards[numDropped].GetComponent<Image>().color = Color.white;
            tutCards[numDropped].GetComponent<DraggableTut>().tutController = this.gameObject;
        }
    }
}
