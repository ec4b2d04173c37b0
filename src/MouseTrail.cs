using UnityEngine;

public class MouseTrail : MonoBehaviour
{
    // Trail component
    TrailRenderer Trail;

    void Update ()
    {
		//Get the mouse position
		Vector3 worldPosition = Camera.main.ScreenToWorldPoint( Input.mousePosition );

		if ( Input.GetMouseButton( 0 ) )
        {
			// We don't need/want a z position value
			worldPosition.z = this.transform.position.z;

			if ( Input.GetMouseButtonDown( 0 ) )
            {
				// Cleared before moving, so the new trail starts at the press point rather than
				// the previous position.
				Trail.enabled = false;
				Trail.Clear();
			}

			// Apply it to the transform
			this.transform.position = worldPosition;

			// Emit the trail
			Trail.enabled = true;
			if ( !Trail.emitting )
            {
				Trail.emitting = true;
			}
		}
        else
        {
			// when we're not pushing the mouse button anymore, we wanna stop emitting and clear the trail
			Trail.emitting = false;
			// Runs every frame the button is up, keeping the trail empty until the next press.
			Trail.Clear();
		}
	}

    void Start()
    {
        Trail = this.GetComponent<TrailRenderer>();
    }
}
