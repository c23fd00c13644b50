/*
 * Shows the current points on screen. On each GameManager points change it labels which twin's
 * round is running and writes the value with a numeric format string.
 */
using TMPro;
using UnityEngine;

public class PointsCounter : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _text;

    [SerializeField]
    private TextMeshProUGUI _textPlayer;

    [SerializeField]
    private string _format = "D5";

    private void Start()
    {
        GameManager.Instance.OnPointsChanged += OnPointsChanged;
    }

    private void OnPointsChanged(int value, GameState.Round _state)
    {
        switch (_state)
        {
            case GameState.Round.first:
                _textPlayer.text = "BLUE TWIN";
                break;
            case GameState.Round.second:
                _textPlayer.text = "RED TWIN";
                break;
        }

        // With the default D5 format, a value of 42 shows as 00042.
        _text.SetText(value.ToString(_format));
    }
}
