using UnityEngine;

public class TimeOut: MonoBehaviour {
	
    public GameObject timeOut;

	// Use this for initialization
	void Start () {
		// The parent is kept across scene loads so the timer keeps running.
		DontDestroyOnLoad(transform.parent.gameObject);
	    timeOut.SetActive(false);

	    // Non-test builds switch the whole object off, so the timeout never shows.
	    if(!Database.isTestBuild){
	    	transform.root.gameObject.SetActive(false);
	    }
	}
	
	// Update is called once per frame
	void Update () {
	    
	    // 600 seconds of real time since startup is 10 minutes, counted with pauses and time scale
	    // ignored.
	    if (Time.realtimeSinceStartup > 600) {
	        timeOut.SetActive(true);
	    }

	}
}
