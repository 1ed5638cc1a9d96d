using UnityEngine;

/// <summary>
/// Maps points of the data range min..max into the used drawing range, usedMin..usedSize.
/// </summary>
public class DrawArea {
	protected Vector3 _min;
	protected Vector3 _max;
	protected Vector3 _usedMin;
	protected Vector3 _usedSize;

	public DrawArea( Vector3 min, Vector3 max ) {
		_min = min;
		_max = max;
		_usedMin = Vector3.zero;
		_usedSize = Vector3.one;
	}

	public virtual Vector3 Point( Vector3 pos ) {
		return Vector3.Scale( new Vector3( ( pos.x - _min.x ) / ( _max.x - _min.x ), ( pos.y - _min.y ) / ( _max.y - _min.y ), pos.z ), _usedSize - _usedMin ) + _usedMin;
	}
}
