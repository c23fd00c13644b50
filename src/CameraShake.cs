/*
 * Shakes a transform whenever GameManager reports a non-zero noise change. Each shake is a DOTween
 * sequence that moves to a random offset, then to its opposite, then to half of each, and finally
 * back to the local origin.
 */
using UnityEngine;
using DG.Tweening;

public class CameraShake : MonoBehaviour
{
    [SerializeField] private Transform _transform;
    [SerializeField] private float _shakeTime;
    [SerializeField] private Vector2 _min;
    [SerializeField] private Vector2 _max;

    private void Start()
    {
        GameManager.Instance.OnNoiseChanged += OnNoiseChanged;
    }
    
    private void OnNoiseChanged(float value)
    {
        // GameManager sends 0 at start and when a round resets its noise, so those updates do not
        // shake.
        if(value == 0) return;
        
        Shake();
    }

    [ContextMenu("shake")]
    public void Shake()
    {
        var x = Random.Range(_min.x,_max.x);
        var y = Random.Range(_min.y,_max.y);
        // The total time is 4 × 0.25 + 0.2 = 1.2 × _shakeTime. For example, _shakeTime 1 gives 1.2
        // s.
        DOTween.Sequence()
            .Append(_transform.DOLocalMove(new Vector3(x,y,0), _shakeTime * 0.25f).SetEase(Ease.InOutBounce))
            .Append(_transform.DOLocalMove(new Vector3(-x,-y,0), _shakeTime * 0.25f))
            .Append(_transform.DOLocalMove(new Vector3(x * 0.5f,y * 0.5f,0), _shakeTime * 0.25f).SetEase(Ease.InOutBounce))
            .Append(_transform.DOLocalMove(new Vector3(-x * 0.5f,-y * 0.5f,0), _shakeTime * 0.25f))
            .Append(_transform.DOLocalMove(new Vector3(0,0,0), _shakeTime * 0.2f).SetEase(Ease.OutCubic));
    }
}
