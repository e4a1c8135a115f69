/*
 * Fades this object's AudioSource volume from 1 to 0 over two seconds, restarting from full volume
 * each time the object is enabled.
 */
using UnityEngine;

public class Audio_SoundLerp : MonoBehaviour {
    private float timeTakenDuringLerp;
    private bool _isLerping;
    private float _timeStartedLerping;
    private float _startPosition;
    private float _endPosition;
    AudioSource A_Source;

    void OnEnable()
    {
        A_Source = GetComponent<AudioSource>();
        timeTakenDuringLerp = 2f;
        _startPosition = 1;
        _endPosition = 0;
        _timeStartedLerping = Time.time;
        _isLerping = true; 
    }

    void FixedUpdate()
    {
        if (_isLerping)
        {
            float timeSinceStarted = Time.time - _timeStartedLerping;
            // This ratio passes 1 once two seconds have gone by, but Mathf.Lerp clamps it, so the
            // volume stays at 0. For example, 1 second in gives 0.5 and a volume of 0.5.
            float percentageComplete = timeSinceStarted / timeTakenDuringLerp;

            A_Source.volume = Mathf.Lerp(_startPosition, _endPosition, percentageComplete);

            if (percentageComplete >= 1.0f)
            {
                _isLerping = false;
            }
        }
    }
}
