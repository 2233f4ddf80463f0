using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fades the alpha of the CanvasGroup on its object. After the delay the fade goes from the start
/// value to the target over the given time, then calls the finish callback once.
/// </summary>
public class FAlphaTweens : MonoBehaviour {

	public CanvasGroup group;

	private UnityAction callback;
	private bool tweening;
	private bool from_current;
	private float from_alpha;
	private float target_alpha;
	private float tween_time;
	private float delay;
	private float elapsed_time;

	void Awake()
	{
		if(group == null)
		{
			group = GetComponent<CanvasGroup>();
		}
	}

	void Update()
	{
		if(!tweening)
			return;

		elapsed_time += Time.deltaTime;
		if(elapsed_time < delay)
			return;

		// The start value is taken when the delay ends, so a fade queued behind another starts
		// where that one left the alpha.
		if(from_current)
		{
			from_alpha = group.alpha;
			from_current = false;
		}

		float perc = tween_time > 0 ? (elapsed_time - delay) / tween_time : 1;
		group.alpha = Mathf.Lerp(from_alpha, target_alpha, perc);

		if(perc >= 1)
		{
			tweening = false;
			// Dropped before it runs, so the callback may start a new fade or set a new callback.
			UnityAction t_callback = callback;
			callback = null;
			if(t_callback != null)
				t_callback();
		}
	}

	public void AlphaToTarget(float _target, float _time, float _delay)
	{
		StartTween(_target, _time, _delay);
		from_current = true;
	}

	public void FromAlphatoTarget(float _from, float _target, float _time, float _delay)
	{
		StartTween(_target, _time, _delay);
		from_alpha = _from;
	}

	public void SetCallbackOnFinished(UnityAction _callback)
	{
		callback = _callback;
	}

	void StartTween(float _target, float _time, float _delay)
	{
		target_alpha = _target;
		tween_time = _time;
		delay = _delay;
		elapsed_time = 0;
		from_current = false;
		tweening = true;
	}
}
