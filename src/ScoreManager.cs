/*
 * Keeps each twin's latest point total by listening to GameManager's points changes, and decides
 * the winner shown by WinText.
 */
using UnityEngine;


public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance;

    [SerializeField] private int scorePlayerOne;
    [SerializeField] private int scorePlayerTwo;


    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        GameManager.Instance.OnPointsChanged += ScoreAddCurrentPlayer;
    }

    /// <summary>
    /// Each call overwrites rather than adds, so the stored score is the last value reported during
    /// that round. The end state triggers the win check directly.
    /// </summary>
    private void ScoreAddCurrentPlayer(int _score, GameState.Round _state)
    {
        switch (_state)
        {
            case GameState.Round.first:
                scorePlayerOne = _score;
                break;
            case GameState.Round.second:
                scorePlayerTwo = _score;
                break;
            case GameState.Round.end:
                CalculateWin();
                break;
            case GameState.Round.none:
                break;
            default:
                break;
        }
    }

    public void CalculateWin()
    {
        Debug.Log("WIN ?");

        // Ties take the else branch, so scores of 10 and 10 show blue as the winner. Player two's
        // score is passed as red points and player one's as blue.
        if (scorePlayerOne < scorePlayerTwo)
        {
            WinText.Instance.OnGameEndUI(true, true, scorePlayerTwo, scorePlayerOne);
        }
        else
        {
            WinText.Instance.OnGameEndUI(true, false, scorePlayerTwo, scorePlayerOne);
        }
    }

}
