/*
 * Holds a local or world transform as position, Euler angles and scale, built from values or read
 * from a Transform, and blends two of them with LerpLocal.
 */
using System;
using UnityEngine;

[Serializable]
class WorldTransform {	
	public Vector3	translate;
	public Vector3	rotate	= Vector3.zero;
	public Vector3	scale	= Vector3.one;

	public	WorldTransform( Vector3 translate, Vector3 rotate, Vector3 scale ) {
		this.translate	= translate;
		this.rotate		= rotate;
		this.scale		= scale;
	}

	/// <summary>
	/// With world set, scale comes from lossyScale, the approximate global scale.
	/// </summary>
	public	WorldTransform( Transform source, bool world = false )	{
		if( world ) {
			this.translate	= source.position;
			this.rotate		= source.rotation.eulerAngles;
			this.scale		= source.lossyScale;
		} else {
			this.translate	= source.localPosition;
			this.rotate		= source.localRotation.eulerAngles;
			this.scale		= source.localScale;
		}
	}

	/// <summary>
	/// Rotation uses quaternion slerp rather than per-axis lerp, so 350 and 10 degrees at weight
	/// 0.5 give 0, not 180; Unity clamps weight to 0..1.
	/// </summary>
	public static WorldTransform LerpLocal( WorldTransform left, WorldTransform right, float weight ) {
		return new WorldTransform(
			Vector3.Lerp( left.translate,	right.translate,	weight ),
			Quaternion.Slerp( Quaternion.Euler( left.rotate ), Quaternion.Euler( right.rotate ), weight ).eulerAngles,
			Vector3.Lerp( left.scale,		right.scale,		weight )
		);
	}

	public static WorldTransform LerpLocal( Transform left, Transform right, float weight ) {
		return new WorldTransform(
			Vector3.Lerp( left.localPosition,	right.localPosition,	weight ),
			Quaternion.Slerp( left.localRotation, right.localRotation, weight ).eulerAngles,
			Vector3.Lerp( left.localScale,		right.localScale,		weight )
		);
	}
}
