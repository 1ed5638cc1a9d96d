/*
 * Maps a point by normalizing x and y over min..max, scaling it into the used region, then
 * transforming it through matrix m.
 */
using UnityEngine;

public class DrawArea3D : DrawArea {
	public Matrix4x4 m;
	
	public DrawArea3D( Vector3 min, Vector3 max, Matrix4x4 m ) : base( min, max ) {
		this.m = m;
	}

	public override Vector3 Point( Vector3 pos ) {
		return m.MultiplyPoint3x4( Vector3.Scale( new Vector3( ( pos.x - _min.x ) / ( _max.x - _min.x ), ( pos.y - _min.y ) / ( _max.y - _min.y ), pos.z ), _usedSize - _usedMin ) + _usedMin );
	}
}
