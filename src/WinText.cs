/*
 * Serves as the UI surface that the round scripts drive through its static Instance. It toggles
 * the round banners, the countdown text and the end-game panel, and fills in both twins' final
 * scores.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinText : MonoBehaviour
{
    public static WinText Instance;

    [SerializeField] private GameObject EndGame;
    [SerializeField] private GameObject roundOne;
    [SerializeField] private GameObject roundTwo;

    [SerializeField] private GameObject blue;
    [SerializeField] private GameObject red;

    [SerializeField] private Text blueText;
    [SerializeField] private Text redText;

    [SerializeField] private Text textInfo;

    private void Awake()
    {
        // The latest instance replaces the previous one. It is set in Awake so callers in Start
        // and in coroutines find it.
        Instance = this;
    }

    private void Start()
    {
        // The end panel starts hidden until OnGameEndUI shows it.
        EndGame.gameObject.SetActive(false);
    }

    public void OnGameEndUI(bool _onOff, bool redOrBlue, int _redPoints, int _bluePoints)
    {
        EndGame.SetActive(_onOff);

        redText.text = _redPoints.ToString();
        blueText.text = _bluePoints.ToString();

        // Only the winner's object is activated: red when redOrBlue is true, blue otherwise.
        if (redOrBlue)
        {
            red.gameObject.SetActive(true);
        }
        else
        {
            blue.gameObject.SetActive(true);
        }
    }

    public void UpdateText(string _Info)
    {
        textInfo.text = _Info;
    }

    public void OnOffTextInfo(bool _onOff)
    {
        textInfo.gameObject.SetActive(_onOff);
    }

    public void OnOffGameRoundOne(bool _onOff)
    {
        roundOne.SetActive(_onOff);
    }

    public void OnOffGameRoundTwo(bool _onOff)
    {
        roundTwo.SetActive(_onOff);
    }

    
}
