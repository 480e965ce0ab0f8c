/*
 * Keyframes a target's local position, rotation and scale: keys are kept sorted by time, Sample
 * holds the end keys or blends the surrounding pair, and the clip callbacks sample the first key,
 * the last key, or the clip's normalized progress.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class TransformAnimation : ClipBase {
	[UnityEngine.SerializeField]
	Transform destination;

	[Serializable]
	private struct WorldTransformKey {
		public float time;
		public WorldTransform transform;
	}

	[SerializeField]
	private WorldTransformKey[] keys = new WorldTransformKey[0];

	void Awake() {
		// Sample's search assumes ascending times, so keys are sorted here and again on every
		// editor update.
		Array.Sort( this.keys, (x,y) => x.time.CompareTo( y.time ) );
	}

	protected override void EditorUpdate() {
		Array.Sort( this.keys, (x,y) => x.time.CompareTo( y.time ) );
	}

	void Apply( WorldTransform key ) {
		this.destination.localPosition	= key.translate;
		this.destination.localRotation	= Quaternion.Euler( key.rotate );
		this.destination.localScale		= key.scale;
	}
	
	void Sample( float localTime ) {
		if( localTime <= this.keys[ 0 ].time ) {
			this.Apply( this.keys[ 0 ].transform );
			return;
		}

		if( localTime >= this.keys[ this.keys.Length - 1 ].time ) {
			this.Apply( this.keys[ this.keys.Length - 1 ].transform );
			return;
		}
		
		// The first later key makes the divisor positive; keys at 0 and 2 with localTime 0.5 give
		// lerpCoef 0.25.
		for( int i = 1; i < this.keys.Length; i++ ) {
			if( this.keys[ i ].time > localTime ) {
				var lerpCoef = (localTime - this.keys[ i - 1 ].time) / ( this.keys[ i ].time - this.keys[ i - 1 ].time );
				this.Apply( WorldTransform.LerpLocal( this.keys[ i - 1 ].transform, this.keys[ i ].transform, lerpCoef ) );
				break;
			}
		}
	}

	protected override void Before() {
		if( this.keys.Length == 0 )
			return;

		this.Sample( this.keys[ 0 ].time );
	}
	
	protected override void After() {
		if( this.keys.Length == 0 )
			return;

		this.Sample( this.keys[ keys.Length - 1 ].time );
	}

	protected override void Inside() {
		if( this.keys.Length == 0 )
			return;

		// Progress runs from 0 to 1 over the clip, e.g. start 2, end 6, Timeline.time 3 gives
		// 0.25.
		this.Sample( ( Timeline.time - this.start ) / ( this.end - this.start ) );
	}
}
