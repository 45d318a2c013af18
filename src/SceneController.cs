/*
 * Runs a card-based baseball game against the computer. newBatter deals seven cards and shows the
 * computer's next card. UpdateGame resolves each played card with isHit as a hit or a strike, and
 * newTurn then either resets for the next pitch or opens the hit zone. runBases compares four
 * player cards with the computer's next four to decide how far runners advance. Shared fields hold
 * outs, bases, scores and stats, and advanceInning switches sides after three outs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;

public class SceneController : MonoBehaviour
{
    // useful round related data
    [SerializeField]
    GameObject originalCard;
    [SerializeField]
    GameObject oppCard;
    [SerializeField]
    Sprite[] images;
    [SerializeField]
    Texture2D[] textures;
    [SerializeField]
    GameObject panel;
    [SerializeField]
    GameObject plPanel;
    [SerializeField]
    GameObject hand;
    [SerializeField]
    GameObject move;
    [SerializeField]
    GameObject button;
    [SerializeField]
    GameObject button2;
    [SerializeField]
    GameObject field;
    [SerializeField]
    GameObject next;
    [SerializeField]
    GameObject result;
    [SerializeField]
    GameObject hittext;
    [SerializeField]
    GameObject status;
    [SerializeField]
    GameObject hitzone1;
    [SerializeField]
    GameObject hitzone2;
    [SerializeField]
    GameObject hitcontinue;
	[SerializeField]
	Sprite[] baseImages;
	[SerializeField]
	GameObject innPanel;
	[SerializeField]
	GameObject innButton;
	[SerializeField]
	GameObject innText;
	[SerializeField]
	GameObject innMarker;
	[SerializeField]
	GameObject[] piScores;
	[SerializeField]
	GameObject[] ainScores;
	[SerializeField]
	GameObject plStatText;
	[SerializeField]
	GameObject aiStatText;

    private bool hit;
    private int playerScore = 0;
    private int aiScore = 0;
    private int currAiScore = 0;
    private int currPScore = 0;
    private int strikes = 0;
    private int outs = 0;
    private int[] playerHand;
    private int[] aiHand;
	/// <summary>
	/// A half-inning belongs to the player while inn equals startInn; scores and stats go to the
	/// player then, and to the computer otherwise.
	/// </summary>
	private bool inn = true;
	private bool startInn = true;
	private int inning = 1;
	private int max_innings = 9;
    /// <summary>
    /// Holds the occupancy of first, second and third base, each as '0' or '1'.
    /// </summary>
    private char[] bases = { '0', '0', '0' };
	/// <summary>
	/// Index 0 counts strikeouts, and indices 1 to 4 count singles, doubles, triples and home runs.
	/// </summary>
	private int[] playerStats = new int[5];
	private int[] aiStats = new int[5];
	private int[] pScores = new int[9];
	private int[] aiScores = new int[9];

    /// <summary>
    /// Card ids run from 0 to 6, two of each; an id indexes numvals, textures and images.
    /// </summary>
    int[] playerDeck = { 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6 };
    int[] aiDeck = { 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6 };
    int[] numvals = { 10000, 100100100, 10010010, 1001001, 111000000, 111000, 111 };
    
	void Start()
    {
        newBatter();
		piScores[max_innings + 1].GetComponent<Text>().text = "0";
		piScores[max_innings].GetComponent<Text>().text = "0";
		ainScores[max_innings + 1].GetComponent<Text>().text = "0";
		ainScores[max_innings].GetComponent<Text>().text = "0";
		for (int i = 0; i < 5; i++){
			playerStats[i] = 0;
			aiStats[i] = 0;
		}
    }

    /// <summary>
    /// Performs a Fisher–Yates shuffle on a copy, so the fixed deck is unchanged; Random.Range with
    /// ints excludes its upper bound, so each swap partner is drawn from i to the last index.
    /// </summary>
    int[] Shuffle(int[] deck)
    {
        int[] newArray = (int[])deck.Clone();
        for (int i = 0; i < newArray.Length; ++i)
        {
            int tmp = newArray[i];
            int rand = UnityEngine.Random.Range(i, newArray.Length);
            newArray[i] = newArray[rand];
            newArray[rand] = tmp;
        }

        return newArray;
    }

    /// <summary>
    /// Resets for a new batter: clears strikes and the hit UI, runs advanceInning once three outs
    /// are reached, deals a fresh seven-card hand and shows the computer's first card.
    /// </summary>
    public void newBatter()
    {
        strikes = 0;
        hitzone1.SetActive(false);
        hitcontinue.SetActive(false);
        hitzone2.SetActive(false);
        hittext.SetActive(false);
        next.SetActive(false);
        plPanel.SetActive(true);
        panel.SetActive(false);
        button.SetActive(true);
        // Cards are detached before the hand is rebuilt. originalCard is reattached and reused as
        // the first card, and oppCard stays in hitzone2 below; their copies are destroyed.
        foreach (GameObject zone in new GameObject[] { hand, plPanel, hitzone1, hitzone2 })
        {
            // Destroy is deferred to the end of the frame, so the children stay in place and this
            // index loop sees every one.
            for (int i = 0; i < zone.transform.childCount; i++)
            {
                GameObject card = zone.transform.GetChild(i).gameObject;
                if (card != originalCard && card != oppCard)
                {
                    Destroy(card);
                }
            }
        }
        hand.transform.DetachChildren();
        plPanel.transform.DetachChildren();
        hitzone1.transform.DetachChildren();
        // hitzone2 holds only oppCard until runBases adds copies; only then does it need clearing.
        if (hitzone2.transform.childCount > 1)
        {
            hitzone2.transform.DetachChildren();
            oppCard.transform.SetParent(hitzone2.transform);
        }
        
        if (outs == 3)
        {
            outs = 0;
            advanceInning();
        }
        
       
        originalCard.transform.SetParent(hand.transform);

        playerHand = Shuffle(playerDeck);
        // Keeps the first seven of the fourteen shuffled ids.
        playerHand = new List<int>(playerHand).GetRange(0, 7).ToArray();
        GameObject newCard;
        
        for (int i = 0; i < 7; i++)
        {
            if (i == 0)
            {
                newCard = originalCard;
            } else
            {
                newCard = Instantiate(originalCard);
                newCard.transform.parent = originalCard.transform.parent;
                newCard.transform.localScale = originalCard.transform.localScale;
            }

            newCard.GetComponent<CardID>().setCardID(playerHand[i]);
            newCard.GetComponent<Image>().sprite = Sprite.Create(textures[playerHand[i]], new Rect(0f, 0f, textures[playerHand[i]].width, textures[playerHand[i]].height), new Vector2(0f, 0f));

            newCard.GetComponent<SpriteRecolor>().UpdateTexture();

        }

        // The computer keeps the whole shuffled deck; aiHand[0] is the card shown on move.
        aiHand = Shuffle(aiDeck);
        move.GetComponent<Image>().sprite = images[aiHand[0]];
        move.GetComponent<CardID>().setCardID(aiHand[0]);

        updateScore();
    }

    void updateScore()
    {
        status.GetComponent<Text>().text = "Score: " + playerScore + " - " + aiScore + "\nStrikes: " + strikes + "\nOuts: " + outs;
    }

	void updateStats(){
		plStatText.GetComponent<Text>().text = "Player: " + "\n\nStrikeouts: " + playerStats[0] + "\nSingles: " + playerStats[1] + "\nDoubles: " + playerStats[2] + "\nTriples: " + playerStats[3] + "\nHome Runs: " + playerStats[4];
		aiStatText.GetComponent<Text>().text = "AI: " + "\n\nStrikeouts: " + aiStats[0] + "\nSingles: " + aiStats[1] + "\nDoubles: " + aiStats[2] + "\nTriples: " + aiStats[3] + "\nHome Runs: " + aiStats[4];
	}

    /// <summary>
    /// Resolves one pitch once the player has put a card in plPanel. Both values go through isHit,
    /// both cards leave their hands, and the outcome waits on button2 for newTurn; a third strike
    /// goes straight to OnStrikeout.
    /// </summary>
    public void UpdateGame()
    {
        if (plPanel.transform.childCount > 0)
        {
            panel.SetActive(true);
            button.SetActive(false);
            result.SetActive(true);
            int playerCard = plPanel.transform.GetChild(0).GetComponent<CardID>().cardID;
            int playerVal = numvals[playerCard];
            int aiVal = numvals[panel.transform.GetChild(0).GetComponent<CardID>().cardID];
            hit = isHit(playerVal, aiVal);

            List<int> old = new List<int>(playerHand);
            // List.Remove drops only the first matching id, so the duplicate copy of that card
            // stays in the hand.
            old.Remove(playerCard);
            playerHand = old.ToArray();

            // The shown card is used up; a hit comes after at most two strikes, so runBases still
            // finds at least eleven cards.
            aiHand = aiHand.Skip(1).ToArray();

            if (hit)
            {
                result.GetComponent<Text>().text = "Hit!";
                button2.SetActive(true);
            } else
            {
                strikes++;
                if (strikes < 3)
                {
                    result.GetComponent<Text>().text = "Strike!";
                    button2.SetActive(true);
                }
                else
                {
                    result.SetActive(false);
                    OnStrikeout();
                }
            }

        }
    }

    public void newTurn()
    {
        if (hit)
        {
            OnHit();
        } else
        {
            OnStrike();
        }
    }

    void OnHit()
    {
        plPanel.SetActive(false);
        panel.SetActive(false);
        button2.SetActive(false);
        result.SetActive(false);
        
        hitzone1.SetActive(true);
        hitcontinue.SetActive(true);
    }

    /// <summary>
    /// Acts only once hitzone1 holds exactly four cards. It deals the computer's next four cards
    /// into hitzone2, then compares the player's cards with them in order and stops at the first
    /// miss; the number of hits before that miss picks the result.
    /// </summary>
    public void runBases()
    {
        
        if (hitzone1.transform.childCount == 4)
        {
            
            hitcontinue.SetActive(false);
            GameObject newCard;
            
            for (int i = 0; i < 4; i++)
            {
                if (i == 0)
                {
                    newCard = oppCard;
                }
                else
                {

                    newCard = Instantiate(oppCard);
                    newCard.transform.parent = oppCard.transform.parent;
                    newCard.transform.localScale = oppCard.transform.localScale;
                }
                newCard.GetComponent<Image>().sprite = images[aiHand[i]];
                newCard.GetComponent<CardID>().setCardID(aiHand[i]);
            }
            hitzone2.SetActive(true);
            hittext.SetActive(true);
            bool missed = false;
            int runCount = 0;

            // For example, hits on the first two pairs and a miss on the third give runCount 2, a
            // double; a miss on the first pair gives an out.
            for (int i = 0; (!missed) && (i < 4); i++)
            {
                int playerCard = hitzone1.transform.GetChild(i).GetComponent<CardID>().cardID;
                int playerVal = numvals[playerCard];
                int aiVal = numvals[aiHand[i]];
                if (isHit(playerVal, aiVal)){
                    runCount++;
                } else
                {
                    missed = true;
                }
            }

            // Outs are only counted here; newBatter calls advanceInning once they reach three.
            if (runCount == 0)
            {
                outs++;
                hittext.GetComponent<Text>().text = "Out!";
            } else
            {
                advanceRunners(runCount);
            }
            updateBaseImage();
            next.SetActive(true);
        }
       
    }

    /// <summary>
    /// run is 1 to 4, from single to home run, and is credited to the batting side.
    /// </summary>
    void advanceRunners(int run)
    {
        switch (run)
        {
            case 1:
                // With third occupied, the batter goes to first and runners move only when forced.
                // For example, first and third ('1','0','1') fill second with no run, and loaded
                // bases stay loaded and score one.
                if (bases[2].Equals('1'))
                {
                    if (bases[0].Equals('1'))
                    {
                        if (bases[1].Equals('1'))
                        {
                            addScore(1);
                        }
                        else
                        {
                            bases[1] = '1';
                        }
                    }
                    else
                    {
                        bases[0] = '1';
                    }
                }
                else
                {
                    // With third empty, every runner moves up one base and the batter takes first.
                    bases[2] = bases[1];
                    bases[1] = bases[0];
                    bases[0] = '1';
                }
                hittext.GetComponent<Text>().text = "Single";
				addStat(1);
                break;
            case 2:
                // Runners on second and third score, a runner on first goes to third, and the
                // batter takes second. For example, with first and second occupied, one run
                // scores, leaving runners on second and third.
                addScore((int)char.GetNumericValue(bases[1]) + (int)char.GetNumericValue(bases[2]));
                if (bases[0].Equals('1'))
                {
                    bases[2] = '1';
                    bases[0] = '0';
                } else if (bases[2].Equals('1'))
                {
                    bases[2] = '0';
                }
                bases[1] = '1';
                hittext.GetComponent<Text>().text = "Double";
				addStat(2);
                break;
            case 3:
                addScore((int)char.GetNumericValue(bases[1]) + (int)char.GetNumericValue(bases[2]) + (int)char.GetNumericValue(bases[0]));
                bases[0] = '0';
                bases[1] = '0';
                bases[2] = '1';
                hittext.GetComponent<Text>().text = "Triple";
				addStat(3);
                break;
            case 4:
                // Every runner plus the batter scores, so loaded bases give four runs.
                addScore((int)char.GetNumericValue(bases[1]) + (int)char.GetNumericValue(bases[2]) + (int)char.GetNumericValue(bases[0]) + 1);
                bases[0] = '0';
                bases[1] = '0';
                bases[2] = '0';
                hittext.GetComponent<Text>().text = "Home Run!";
				addStat(4);
                break;

        }
    }

	void addStat(int stat){
		if (inn == startInn){
			playerStats[stat]++;
		} else{
			aiStats[stat]++;
		}
	}

    void addScore(int runs)
    {
        if (inn == startInn) {
            playerScore += runs;
        } else
        {
            aiScore += runs;
        }
    }

    /// <summary>
    /// After a strike, shows the computer's new first card, clears the played card from plPanel and
    /// brings back the play button.
    /// </summary>
    void OnStrike()
    {
        move.GetComponent<Image>().sprite = images[aiHand[0]];
        move.GetComponent<CardID>().setCardID(aiHand[0]);

        panel.SetActive(false);
        result.SetActive(false);
        plPanel.transform.DetachChildren();
        button2.SetActive(false);
        button.SetActive(true);
        updateScore();
    }

	void OnStrikeout()
	{
		hittext.SetActive(true);
		hittext.GetComponent<Text>().text = "Strikeout!";
		// A strikeout is credited to the side in the field, the opposite of how addStat credits
		// hits.
		if (inn != startInn) {
			playerStats[0]++;
		} else {
			aiStats[0]++;
		}
		strikes = 0;
		outs++;
		next.SetActive(true);
	}
    
	/// <summary>
	/// Ends a half-inning: clears the bases, stores the runs the batting side scored in it, flips
	/// inn, and raises inning after the computer's half. For example, playerScore 5 with currPScore
	/// 3 records 2 for that inning.
	/// </summary>
	public void advanceInning()
	{
		innPanel.SetActive(true);
		bases[0] = '0';
		bases[1] = '0';
		bases[2] = '0';
		updateBaseImage();
		if (inn == startInn) {
			inn = false;
            pScores[inning - 1] = playerScore - currPScore;
            currPScore = playerScore;
		} else {
			aiScores[inning - 1] = aiScore - currAiScore;
			inning++;
			inn = true;
            currAiScore = aiScore;
        }
		updateInnText();
		updateInnMarker();
		updateInnScores();
		updateStats();
        

        // Once the ninth inning is over, the panel's button reads Exit, and closeInnPanel then
        // loads scene 0.
        if (inning > max_innings)
        {
            innButton.transform.GetChild(0).GetComponent<Text>().text = "Exit";
        }
		
	}

	void updateInnText(){
		System.Text.StringBuilder res = new System.Text.StringBuilder ();
		
		// Past the last inning the text shows the winner; a tie goes to the computer because the
		// comparison is strict.
		if (inning <= max_innings) {
			if (inn == startInn) {
				res.Append ("Top of the ");
			} else {
				res.Append ("Bottom of the ");
			}
			switch (inning) {
			case 1:
				res.Append ("1st");
				break;
			case 2:
				res.Append ("2nd");
				break;
			case 3:
				res.Append ("3rd");
				break;
			default:
				res.Append (inning + "th");
				break;
			}
		} else {
			if (playerScore > aiScore){
				res.Append ("Player Wins!");
			} else {
				res.Append ("Computer Wins!");
			}
		}
		innText.GetComponent<Text>().text = res.ToString();
	}

	void updateInnMarker(){
		System.Text.StringBuilder res = new System.Text.StringBuilder ();
		if (inn == startInn) {
			res.Append("^");
		}else{
			res.Append("v");
		}
		switch (inning) {
		case 1:
			res.Append("1st");
			break;
		case 2:
			res.Append("2nd");
			break;
		case 3:
			res.Append("3rd");
			break;
		default:
			res.Append(inning + "th");
			break;
			
			
		}
		innMarker.GetComponent<Text>().text = res.ToString();
	}
	
	void updateInnScores(){

		// Runs after advanceInning has flipped sides. Being back on the player's side means the
		// computer's half just ended and inning was already raised, hence inning - 2; after the
		// bottom of the 1st, inning is 2 and slot 0 is filled.
		if (inn == startInn){
			int totalHits = aiStats[1] + aiStats[2] + aiStats[3] + aiStats[4];
			ainScores[inning - 2].GetComponent<Text>().text = aiScores[inning - 2].ToString();
			ainScores[max_innings + 1].GetComponent<Text>().text = totalHits.ToString();
			ainScores[max_innings].GetComponent<Text>().text = aiScore.ToString();
		} else {
			int totalHits = playerStats[1] + playerStats[2] + playerStats[3] + playerStats[4];
			piScores[inning - 1].GetComponent<Text>().text = pScores[inning - 1].ToString();
			piScores[max_innings + 1].GetComponent<Text>().text = totalHits.ToString();
			piScores[max_innings].GetComponent<Text>().text = playerScore.ToString();
		}
	}



	public void closeInnPanel(){
		if (inning <= max_innings) {
			innPanel.SetActive (false);
		} else {
			SceneManager.LoadScene (0);
		}
	}

	/// <summary>
	/// Packs the bases into an index from 0 to 7, with first as 1, second as 2 and third as 4;
	/// runners on first and third pick sprite 5, so baseImages needs eight entries.
	/// </summary>
	void updateBaseImage(){
		int r1 = (int)char.GetNumericValue(bases[0]);
		int r2 = 2 * (int)char.GetNumericValue(bases[1]);
		int r3 = 4 * (int)char.GetNumericValue(bases[2]);
		field.GetComponent<SpriteRenderer>().sprite = baseImages[r1+r2+r3];
	}

    /// <summary>
    /// Counts a hit when the decimal sum of the two values contains a 2. For example, 111 + 111 =
    /// 222 is a hit, while 10000 + 111 = 10111 is not.
    /// </summary>
    bool isHit(int a, int b)
    {
        return (a + b).ToString().Contains("2");
    }

}
