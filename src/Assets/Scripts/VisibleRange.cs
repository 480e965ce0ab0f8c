/*
 * Shows the targets only while the timeline is inside this clip, by enabling their built-in
 * behaviours and renderers on entry from either side and disabling them before and after.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VisibleRange : ClipBase {
	[SerializeField]
	GameObject[] targets = new GameObject[0];

	void Set ( bool state ) {
		for( int j = 0; j < this.targets.Length; j++ ) {
			foreach( var behaviour in this.targets[j].GetComponents<Behaviour>() ) {
				// Script components are skipped; only built-in Behaviours such as lights or
				// cameras are toggled.
				if( behaviour as MonoBehaviour != null ) continue;
				behaviour.enabled = state;
			}
			
			foreach( var renderer in this.targets[j].GetComponents<Renderer>() ) {
				renderer.enabled = state;
			}
		}
	}
	
	protected override void Before() {
		this.Set( false );
	}

	protected override void After() {
		this.Set( false );
	}

	protected override void EnterLeft() {
		this.Set( true ); 
	}
	
	protected override void EnterRight() {
		this.Set( true ); 
	}
}
