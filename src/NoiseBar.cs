/*
 * Shows the noise ratio from GameManager on a slider, starting at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoiseBar : MonoBehaviour
{
    [SerializeField] private Slider _slider;

    private void Start()
    {
        _slider.normalizedValue = 0;
        GameManager.Instance.OnNoiseChanged += OnNoiseChanged;
    }
    
    private void OnNoiseChanged(float value)
    {
        // The ratio can exceed 1 on the break that passes the maximum, for example 1.2, so it is
        // clamped first.
        value = Mathf.Clamp01(value);
        _slider.normalizedValue = value;
    }
}
