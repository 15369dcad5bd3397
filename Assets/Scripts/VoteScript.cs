/*
 * Outside the editor, each Vote call creates a new VoteFacade and initializes it with the market.
 */
using UnityEngine;

public class VoteScript : MonoBehaviour {

	private VoteFacade vote;
	
	public void Vote(string market)
	{
		if(!Application.isEditor) {
			vote = new VoteFacade();
			vote.Init(market);
		}
	}
}
