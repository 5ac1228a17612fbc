/*
 * Every frame, shows "-" as the opponent total whenever the player's third-round score text is not
 * a whole number.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fixer : MonoBehaviour
{
    [SerializeField]
    Text playerThirdRoundScore;
    [SerializeField]
    Text opponentTotalScore;
    void Update()
    {
        int pTRS;
        if(!int.TryParse(playerThirdRoundScore.text, out pTRS))
        {
            opponentTotalScore.text = "-";
        }
    }

}
