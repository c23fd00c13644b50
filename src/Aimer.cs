/*
 * Turns player input into an aim angle and a thrown item. Each frame the aim axis is added to a
 * normalized aim kept in 0..1, which becomes a z rotation that is mirrored when the shooter faces
 * right. Pressing shoot starts a DOTween virtual float that fills the slider and the force over
 * _maxForceTime. Releasing shoot, or that tween finishing, launches the item held by
 * CollectObjects as an impulse along the aim's up direction. The tween is tagged with _timerId, so
 * starting, releasing and completing all kill the same tween.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Aimer : MonoBehaviour
{
    [SerializeField] private bool _isFacingRight;
    [SerializeField] private ShooterController _shooterController;
	[SerializeField] private CollectObjects _collectObjects;

    [Header("Config")]
    [SerializeField] private float _aimSpeed;
	[SerializeField] [Range(10, 90)] private float _maxAngle;
	[SerializeField] private float _minForce;
	[SerializeField] private float _maxForce;
	[SerializeField] private float _maxForceTime;

	[Header("Visual")]
    [SerializeField] private Transform _aimTransform;
	[SerializeField] private Image _aimSlider;
	[SerializeField] private Transform _aimArrow;

    private AimInput _input;
    private float _aim;
	private float _accumulatedForce;
    /// <summary>
    /// A private object used as the DOTween id, so DOTween.Kill stops only this aimer's force
    /// tween.
    /// </summary>
    private object _timerId = new object();
	private Vector3 _originalDebugCookiePos;
	private Transform _originalCookieParentDebug;

	private bool HasObject =>  _collectObjects.GetCurrentItem != null;

	private void Awake ()
	{
		_aimSlider.fillAmount = 0;
		_input = GetComponent<AimInput>();
	}
	
	private void Update ()
	{
		// The input is scaled by deltaTime, so the aim changes per second rather than per frame.
		AddAim(_input.GetAim() * Time.deltaTime);

        if (_input.GetForceButtonDown())
        {
            StartApplyingForce();
        }
        if (_input.GetForceButtonUp())
        {
            LaunchProjectile();
        }

        // The serialized facing value is overwritten every frame from ShooterController.
        _isFacingRight = _shooterController.IsFacingRight;
        var aimAngle = GetAngleForNormalizedInput(_aim, _isFacingRight);
        _aimTransform.localRotation = Quaternion.Euler(0f, 0f, aimAngle);
		_aimArrow.localRotation = Quaternion.Euler(0f, 0f, aimAngle);
    }

    public void StartApplyingForce()
    {
        if(!HasObject) return;
        // Kills any running force tween so that a second press restarts the charge instead of
        // running two tweens at once.
        DOTween.Kill(_timerId);

        _accumulatedForce = 0;
        _aimSlider.gameObject.SetActive(true);
        // With _maxForceTime 2 and _maxForce 10, after 1 s normalizedValue is 0.5 and the force is
        // 5. When the tween completes, the launch happens without a release.
        DOVirtual.Float(0.0f, 1f, _maxForceTime, (normalizedValue) =>
        {
            _aimSlider.fillAmount = normalizedValue;
            _accumulatedForce = normalizedValue * _maxForce;
        
        }).OnComplete(LaunchProjectile).SetId(_timerId);

	}

    public void LaunchProjectile()
    {
        if(!HasObject) return;
        // Stops the force tween so its OnComplete cannot fire a second launch after a release.
        DOTween.Kill(_timerId);
		_aimSlider.gameObject.SetActive(false);
	    _aimTransform.localScale = new Vector3(_aimTransform.localScale.x, 0.5f, _aimTransform.localScale.z);
        try
        {
            

        _collectObjects.GetCurrentItem.GetComponent<Item>().acceleration = _accumulatedForce;
        }
        catch
        {
            Debug.Log("Can not set acc force");
        }

        _collectObjects.GetCurrentItem.GetComponent<Item>().anim.GetComponent<SpriteRenderer>().sortingOrder = 10;

        var rb = _collectObjects.GetCurrentItem.GetComponent<Rigidbody2D>();

		// Unparenting frees the item from the holder, and Item.Update spins it only while it has
		// no parent.
		rb.transform.SetParent(null);
		rb.isKinematic = false;
		rb.velocity = Vector2.zero;
		// The impulse is the base force plus the charge. For example, _minForce 3 plus 5 charged
		// gives 8 along the aim's up direction.
		rb.AddForce(_aimTransform.up * (_minForce + _accumulatedForce), ForceMode2D.Impulse);
        SoundManager.Instance.PlayThrow();
        _collectObjects.ReleaseCurrent();
	}

    public void AddAim(float aim)
    {
        // The input is negated and scaled, then clamped. With _aimSpeed 5 and a per-frame input of
        // -0.02, aim 0.9 becomes 0.9 + 0.1 = 1.0, which stays at the top of the range.
        _aim = Mathf.Clamp01(_aim + aim * -1f * _aimSpeed);
    }

    private float GetAngleForNormalizedInput(float normalizedAim, bool isFacingRight)
    {
        // A positive angle turns the aim's up to the left, so facing right mirrors it.
        return isFacingRight ? -normalizedAim * _maxAngle : normalizedAim * _maxAngle;
    }
}
