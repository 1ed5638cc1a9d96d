/*
 * Smooths a stream of sampled positions with a first-order lag. Each Update estimates the input
 * velocity from the previous sample. It then blends a stored velocity toward the gap between the
 * lead-weighted sample and the smoothed position, and advances the smoothed position by that
 * velocity. The hardReset overload instead snaps all state to the given position. State starts at
 * the origin, so a first call with hardReset avoids a large jump in the estimate.
 */
using UnityEngine;

public class SmoothFollower {
	private Vector3 _lastSamplePosition;
	private Vector3 _smoothedPosition;
	private Vector3 _velocity;
	private float _timeConstant, _inputWeighting;

	public SmoothFollower( float timeConstant ) {
		_lastSamplePosition = Vector3.zero;
		_smoothedPosition = Vector3.zero;
		_velocity = Vector3.zero;
		
		_timeConstant = timeConstant;
		_inputWeighting = 1.0f;
	}

	public SmoothFollower( float timeConstant, float inputWeighting ) {
		_lastSamplePosition = Vector3.zero;
		_smoothedPosition = Vector3.zero;
		_velocity = Vector3.zero;
		
		_timeConstant = timeConstant;
		_inputWeighting = inputWeighting;
	}

	public Vector3 Update( Vector3 position, float deltaTime ) {
		Vector3 estimatedVelocity = ( position - _lastSamplePosition ) / deltaTime;

		_lastSamplePosition = position;

		// With deltaTime 0.02 and a time constant of 0.1, j is 0.2, so 80% of the old velocity is
		// kept. Steps at least as long as the time constant replace it entirely.
		float j = Mathf.Min( 1.0f, deltaTime / _timeConstant );

		_velocity = _velocity * ( 1.0f - j ) + ( _lastSamplePosition + estimatedVelocity * _inputWeighting - _smoothedPosition ) * j;

		_smoothedPosition += _velocity * deltaTime;

		return _smoothedPosition;
	}

	public Vector3 Update( Vector3 position, float deltaTime, bool hardReset ) {
		if ( hardReset ) {
			_lastSamplePosition = position;
			_smoothedPosition = position;
			_velocity = Vector3.zero;
			
			return _smoothedPosition;
		}

		return Update( position, deltaTime );
	}

	public Vector3 GetPosition() {
		return _smoothedPosition;
	}

	public Vector3 GetVelocity() {
		return _velocity;
	}
}
