/*
 * Glides its object in local space from where it stands to one of Positions, chosen at random,
 * over two seconds. startLerp records the start point, the end point and the start time. Each
 * physics step then places the object by the elapsed fraction and stops once that fraction reaches
 * 1.
 */
using UnityEngine;

public class RandomLerp : MonoBehaviour {
    public Vector3[] Positions;
    private float timeTakenDuringLerp = 2f;
    private bool _isLerping;
    private float _timeStartedLerping;
    private Vector3 _startPosition;
    private Vector3 _endPosition;

    public void startLerp()
    {
        _startPosition = transform.localPosition;
        // Range's upper bound is exclusive, so every index can be drawn.
        _endPosition = Positions[Random.Range(0, Positions.Length)];
        _timeStartedLerping = Time.time;
        _isLerping = true;
    }

    void FixedUpdate()
    {
        if (_isLerping)
        {
            float timeSinceStarted = Time.time - _timeStartedLerping;
            float percentageComplete = timeSinceStarted / timeTakenDuringLerp;

            transform.localPosition = Vector3.Lerp(_startPosition, _endPosition, percentageComplete);

            if (percentageComplete >= 1.0f)
            {
                _isLerping = false;
            }
        }
    }
}
