using UnityEngine;

/// <summary>
/// Empty menu behaviour. Unity lifecycle stubs only.
/// </summary>
public class MenuController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
