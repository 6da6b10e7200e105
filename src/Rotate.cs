using UnityEngine;

public class Rotate : MonoBehaviour {

	private Vector3 angle;
	// Use this for initialization
	void Start () {
        angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
        // Adds 100 degrees per second around Y; the value keeps growing and is never wrapped.
        angle.y += Time.deltaTime * 100f;
        transform.eulerAngles = angle;
	}
}
