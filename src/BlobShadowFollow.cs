using UnityEngine;

/// <summary>
/// Keeps this object at the target's position every frame; target must be assigned or Update
/// throws.
/// </summary>
public class BlobShadowFollow : MonoBehaviour {

	public Transform target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		this.transform.position = target.position;
	}
}
