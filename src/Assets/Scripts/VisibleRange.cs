using UnityEngine;

[ExecuteInEditMode]
public class VisibleRange : ClipBase {
	[SerializeField]
	GameObject[] targets = new GameObject[0];

	void Set ( bool state ) {
		for( int j = 0; j < this.targets.Length; j++ ) {
			foreach( var i in this.targets[j].GetComponents<Behaviour>() ) {
				if( i as MonoBehaviour != null ) continue;
				i.enabled = state;
			}
			
			foreach( var i in this.targets[j].GetComponents<Renderer>() ) {
				i.enabled = state;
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
