/*
 * Keeps the round's noise and points in a scene-wide instance. Items report breaks and saves.
 * Noise is broadcast as a ratio of _maxNoiseAllowed. Reaching that maximum ends the round: both
 * counters reset, the state steps from first to second to end, and OnGameEnd receives the round's
 * points and the new state. The events are cleared on destroy, so subscribers are not held past
 * the scene.
 */
using System;
using UnityEngine;

[Serializable]
public class GameState
{
    public enum Round
    {
        none,
        first,
        second,
        end
    }
}

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private int _maxNoiseAllowed;

    public static GameManager Instance;

    public event Action<float> OnNoiseChanged;
    public event Action<int, GameState.Round> OnPointsChanged;
    public event Action<int, GameState.Round> OnGameEnd;

    private int _noiseAccumulated = 0;
    private int _pointsAccumulated = 0;

    [SerializeField] private GameState.Round state;

    private void Awake()
    {
        Instance = this;
        // The round always starts at first, whatever value was serialized.
        state = GameState.Round.first;
    }

    private void OnDestroy()
    {
        OnPointsChanged = null;
        OnNoiseChanged = null;
        OnGameEnd = null;
        Instance = null;
    }

    private void Start()
    {
        // Sends the starting values so that listeners subscribed in their own Start begin in sync.
        OnNoiseChanged?.Invoke(0);
        OnPointsChanged?.Invoke(_pointsAccumulated, state);
        RestartGame.Instance.StartGame();
    }

    public void OnItemBroken(int noisePoints)
    {
        _noiseAccumulated += noisePoints;
        
        // The ratio needs a positive maximum. With a maximum of 10, noise 7 sends 0.7, and 9 plus
        // 3 sends 1.2 before the round resets.
        OnNoiseChanged?.Invoke((float)_noiseAccumulated / _maxNoiseAllowed);
        
        if(_noiseAccumulated >= _maxNoiseAllowed)
            CheckGame(_pointsAccumulated);
    }

    public void OnItemSaved(int playerPoints)
    {
        _pointsAccumulated += playerPoints;

        OnPointsChanged?.Invoke(_pointsAccumulated, state);
    }

    void CheckGame(int pointsEnd)
    {
        // Noise and points restart each round; OnGameEnd reports the round's total.
        _noiseAccumulated = 0;
        _pointsAccumulated = 0;
        OnNoiseChanged?.Invoke((float)_noiseAccumulated / _maxNoiseAllowed);

        // In the end state the counters still reset, but no event is raised.
        if (state == GameState.Round.first)
        {
            state = GameState.Round.second;
            OnGameEnd?.Invoke(pointsEnd, state);
        }
        else if(state == GameState.Round.second)
        {
            state = GameState.Round.end;
            OnGameEnd?.Invoke(pointsEnd, state);
        }
    }
}
