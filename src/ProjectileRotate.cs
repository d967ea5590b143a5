using UnityEngine;

public class ProjectileRotate : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Spins clockwise at 600 degrees per second, independent of frame rate.
        transform.Rotate(new Vector3(0, 0, -600) * Time.deltaTime);
    }
}
