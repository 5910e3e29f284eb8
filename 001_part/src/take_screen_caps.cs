using UnityEngine;

public class take_screen_caps : MonoBehaviour {
	public int screenShotNumber;
	public int endShot = -1;
	public bool isActiveTake;	// if true, take screen shot
	public bool isFocused;		// if true, focus camera on disco ball and zoom in
	public string depotSite = "seq_0";	// subfolder the screen shots are saved to
	private float lastFrameTime;
	private float timeDelay;
	public bool runSparksUp;	// if true, run sparks up Y axis
	public bool panningOpening;	// if true, pan camera along z axis
	public bool panningOpenEnd;	// if true, pan camera along x, z & Y axis to second position
	public float cameraStartLoc = -2f;
	private float moveXamt = 0.0142f;
	private float moveYamt = 0.00178f;
	private float moveZamt = 0.0357f;
	public bool easeIn;	// unused
	public bool activateDancer;		// if true, play dancer animation
	public string DancerAnim = "Customization_Idle";
	
	void Start () {
		// Fixes game time to 1/25 s per frame so saved screenshots form a steady 25 fps sequence
		// regardless of render speed.
		Time.captureFramerate = 25;
	}
	
	// Update is called once per frame
	void Update () {
		if (activateDancer)
		{
			GameObject danceFloor = GameObject.Find("dancers");
			danceFloor.animation.Play(DancerAnim);
		}
		if (isActiveTake) {
			RecordImages ();
		}
		if (isFocused) {
			if (isActiveTake) {
				if (transform.position.y < 6.2f) {
					transform.position = new Vector3 (transform.position.x, transform.position.y + 0.15f, transform.position.z);
				}
				if (transform.position.z > -7.3) {
					transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.15f);
					// The 5 s countdown restarts on every step, so recording continues 5 s after
					// the camera reaches z -7.3.
					timeDelay = Time.time + 5.0f;
				} else {
					if (Time.time >= timeDelay) {
						isActiveTake = false;
					}
				}
			}
			transform.LookAt(GameObject.Find("DiscoBall_Prefab").transform);
		}
		if (runSparksUp) {
			transform.position = new Vector3 (transform.position.x, transform.position.y + 0.05f, transform.position.z);
		}
		if (panningOpening) {
			if (isActiveTake) {
				if (panningOpenEnd) {
					transform.position = new Vector3 (transform.position.x + moveXamt, transform.position.y + moveYamt, 
					                                  transform.position.z - moveZamt);
					checkXZpositions();
				} else {
					transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z - 0.08f);
					// Stops after moving 2.2 units back from cameraStartLoc, then stores the new z
					// so the next take pans from here.
					if (cameraStartLoc - 2.2f >= transform.position.z) {
						isActiveTake = false;
						cameraStartLoc = transform.position.z;
					}
				}
			}
		} else {
			moveXamt = 0.0142f;
			moveYamt = 0.00178f;
			moveZamt = 0.0357f;
		}
	}
	
	void RecordImages () {
		// lastFrameTime is always at or below Time.time, so this condition always holds and a shot
		// is taken every frame.
		if (lastFrameTime < Time.time + 0.04166666f) {
			Application.CaptureScreenshot ("screens/" + depotSite + "/test_" + screenShotNumber + ".png");
			screenShotNumber++;
			lastFrameTime = Time.time;
			// endShot of zero or less means no limit; recording stops only via other conditions.
			if (screenShotNumber >= endShot && endShot > 0) {
				isActiveTake = false;
			}
		}
	}
	
	void setActive () {
		isActiveTake = true;
	}
	
	void checkXZpositions () {
		if (transform.position.x >= -9.8) {
			moveXamt = 0;
		}
		if (transform.position.y >= 1.55) {
			moveYamt = 0;
		}
		if (transform.position.z <= -8.5) {
			moveZamt = 0;
		}
		// The take ends only once all three axes have reached their targets.
		if (moveXamt == 0 && moveZamt == 0 && moveYamt == 0) {
			isActiveTake = false;
		}
	}
}
