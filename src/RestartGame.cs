/*
 * Drives the round flow between the two players. When GameManager reports a game end, it either
 * shows the round-one banner, freezes both players and restarts after a delay, or shows the final
 * result. A restart moves both players to their spawn points and runs a countdown through WinText.
 * Only after the countdown can they move again. Every wait uses realtime seconds, so
 * Time.timeScale does not stretch the sequence.
 */
using System.Collections;
using UnityEngine;

public class RestartGame : MonoBehaviour
{
    public static RestartGame Instance;

    [SerializeField]
    [Header("VARIABLES")]
    private float delayRealoadGame = 1;
    [SerializeField] private float delayStartGame = 1;
    [SerializeField] private float delayEndGame = 1;

    [SerializeField]
    [Header("PLAYERS")]
    private CollectorMove playerOne;
    [SerializeField] private ShooterController playerTwo;

    [SerializeField]
    [Header("START SPAWN POINTS")]
    private Transform startPlayerOne;
    [SerializeField]
    private Transform startPlayerTwo;

    private void Awake()
    {
        // Set in Awake so it is assigned before any Start runs. Each new instance replaces the
        // previous one.
        Instance = this;
    }

    private void Start()
    {
        // Subscribes in Start, so GameManager.Instance must already be assigned by then.
        GameManager.Instance.OnGameEnd += OnGameEnd;
    }

    /// <summary>
    /// The end of round one starts round two; the end of round two shows the result.
    /// </summary>
    private void OnGameEnd(int points, GameState.Round state)
    {
        // Only the second and end states react; first and none are ignored.
        if (state == GameState.Round.second)
            RestartGamerRutine();
        else if (state == GameState.Round.end)
            EndGameResult();
    }


    public void RestartGamerRutine()
    {
        StartCoroutine(RutineRestart());    
    }

    private IEnumerator RutineRestart()
    {
        Debug.Log("SHOW SCORE");
        WinText.Instance.OnOffGameRoundOne(true);

        DesactivePlayer();

        // The round-one banner stays visible and players stay frozen for delayRealoadGame realtime
        // seconds before the next round begins.
        yield return new WaitForSecondsRealtime(delayRealoadGame);

        StartGame();
    }


    public void StartGame()
    {
        StartCoroutine(RutineStart());
        // StartCoroutine returns at the coroutine's first yield, so this runs after players are
        // repositioned and the banner is hidden but before the countdown finishes.
        GameManager.Instance.OnItemSaved(0);
    }

    private IEnumerator RutineStart()
    {
        playerOne.transform.position = startPlayerOne.position;
        playerTwo.transform.position = startPlayerTwo.position;

        WinText.Instance.OnOffGameRoundOne(false);

        // Waits for the whole countdown (3, 2, 1, START, one realtime second each, about four
        // seconds) before enabling movement.
        yield return StartCoroutine(CountDown());

        playerOne.CanStartPlayer = true; 
        playerTwo.CanStartPlayer = true; 
    }

    private IEnumerator CountDown()
    {
        WinText.Instance.OnOffTextInfo(true);

        WinText.Instance.UpdateText("3");
        yield return new WaitForSecondsRealtime(1f);
        WinText.Instance.UpdateText("2");
        yield return new WaitForSecondsRealtime(1f);
        WinText.Instance.UpdateText("1");
        yield return new WaitForSecondsRealtime(1f);
        WinText.Instance.UpdateText("START");
        yield return new WaitForSecondsRealtime(1f);

        WinText.Instance.OnOffTextInfo(false);
    }

    public void EndGameResult()
    {
        StartCoroutine(RutineEndGame());
    }

    private IEnumerator RutineEndGame()
    {
        WinText.Instance.OnOffGameRoundTwo(true);
        DesactivePlayer();

        yield return new WaitForSecondsRealtime(delayEndGame);

        // The score comparison runs after the delay while the round-two banner is still shown; the
        // banner is hidden right after.
        ScoreManager.Instance.CalculateWin();

        WinText.Instance.OnOffGameRoundTwo(false);
    }

    private void DesactivePlayer()
    {
        playerOne.CanStartPlayer = false;
        playerTwo.CanStartPlayer = false;
        // Turning off CanStartPlayer only stops new input, so velocities are zeroed as well to
        // keep the bodies from drifting.
        playerOne.Rb.velocity = Vector2.zero;
        playerTwo.Rb.velocity = Vector2.zero;
    }






}
