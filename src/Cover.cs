/*
 * Drives the title screen. Start sets up Chartboost, reads the saved effect volume and applies it
 * to the camera's audio source and this object's audio source. Each frame, Update handles the
 * Android back key, re-applies volume_SE when it changes, and flies the bird back and forth with
 * an occasional caw. The button handlers either save the volume and load MainGame, or start
 * coroutines that flash a notice, slide the Settings panel, or turn the boy to show the tutorial.
 */
using UnityEngine;
using System.Collections;
using Chartboost;

public class Cover : MonoBehaviour {

	public GameObject bird;
	public AudioClip soundCraw;
	public GameObject tutorial;
	
	/// <summary>
	/// Static and public; Update compares it with lastVolume every frame and pushes any change to
	/// both audio sources.
	/// </summary>
	public static float volume_SE;
	
	private float speed;
	
	private float lastVolume;
	
	private AudioSource soundSrc;
	private bool isSettingsOn;
	
	// Use this for initialization
	void Start(){
		CBBinding.init();
		
		CBBinding.cacheInterstitial (null);
		
		// This is a distance per frame, fixed from the current frame's deltaTime and recomputed
		// only when the bird turns at a bound.
		speed = 6 * Time.deltaTime;
		
		volume_SE = PlayerPrefs.GetFloat("Volume_SE", 1f);

		Camera cam = Camera.main;
		soundSrc = cam.GetComponent<AudioSource>();
		soundSrc.volume = volume_SE;
		audio.volume = volume_SE;
		
		lastVolume = volume_SE;
	}
	
	// Update is called once per frame
	void Update(){
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyUp (KeyCode.Escape)) {
				// If Chartboost handles the back press, the app stays open; otherwise it quits.
				if (CBBinding.onBackPressed ())
					return;
				else {
					Application.Quit();
				}
			}
		}

		
		if (volume_SE != lastVolume){
			soundSrc.volume = volume_SE;
			audio.volume = volume_SE;
			
			lastVolume = volume_SE;
		}
		
		// flight animation
		bird.animation.Play("AlcatrazWingsBeat_ANIM");
		
		// The bird patrols x between -52 and 15; crossing either bound turns it to face the other
		// way and flips the sign of speed.
		if (bird.transform.position.x > 15) {
			bird.transform.rotation = Quaternion.Euler(0, 270, 0);
			speed = -6 * Time.deltaTime;
		}else if (bird.transform.position.x < -52){
			bird.transform.rotation = Quaternion.Euler(0, 90, 0);
			speed = 6 * Time.deltaTime;
		}
		
		bird.transform.Translate(Vector3.right * speed, Space.World);
		
		// With int arguments the upper bound 500 is excluded, so the caw plays with a chance of 1
		// in 500 per frame.
		int rand = UnityEngine.Random.Range(0, 500);
		
		if (rand == 6){
			audio.PlayOneShot(soundCraw);
		}
		
	}
	
	bool isLeaderboardPressed;
	void OnGUI(){
		if (isLeaderboardPressed){		
			GUIStyle style = GUI.skin.GetStyle("Label");
			style.alignment = TextAnchor.MiddleCenter;
			// Integer division scales by whole multiples of 320 pixels: a 640-wide screen gives 2,
			// so the font size is 44.
			style.fontSize = 22 * (Screen.width / 320);
			style.fontStyle = FontStyle.Normal;
			style.normal.textColor=Color.green;
			
			GUI.Label(new Rect(Screen.width * 0.5f - Screen.width * 0.3f, Screen.height * 0.66f, Screen.width * 0.6f, Screen.height * 0.2f), "Under Construction", style);
		}
	}
	
	void PressChallenge(){
		PlayerPrefs.SetFloat("Volume_SE", volume_SE);
		
		Application.LoadLevel("MainGame");
	}
	
	void PressLeaderBoard(){		
		StartCoroutine(ShowLeaderboard());
	}
	
	IEnumerator ShowLeaderboard(){
		isLeaderboardPressed = true;
		
		yield return new WaitForSeconds(2f);
		
		isLeaderboardPressed = false;
	}
	
	void PressSettings(){
		StartCoroutine(ShowSettings());
	}
	
	IEnumerator ShowSettings(){
		// Each press toggles the state and starts a new slide; the loop stops once y passes 0.4
		// going up or -0.3 going down, or once a later press turns the panel back.
		isSettingsOn = !isSettingsOn;
		
		float speed;
		if (isSettingsOn){
			speed = 1.2f * Time.deltaTime;
		}else {
			speed = -1.2f * Time.deltaTime;
			// Closing the panel is when the volume gets saved.
			PlayerPrefs.SetFloat("Volume_SE", volume_SE);
		}
		
		GameObject settings = GameObject.Find("Settings");
		while(isSettingsOn == (speed > 0)){
			if (isSettingsOn){
				if (settings.transform.position.y > 0.4f)
					break;
			}else {
				if (settings.transform.position.y < -0.3f)
					break;
			}
			
			settings.transform.Translate(Vector3.up * speed, Space.World);
			
			yield return 0;
		}
	}
	
	void PressHowToPlay(){
		StartCoroutine(boyRotating());
	}
	
	IEnumerator boyRotating()
	{
		GameObject boy = GameObject.Find("Boy_anim");
		
		// boy is turning around to see the rule
		float sum = 0;
		// Turns 60 degrees per second until the total passes 160 degrees, about 2.7 seconds, then
		// shows the tutorial.
		while(true){
			if (sum > 160)
				break;
			
			boy.transform.Rotate(0, 60 * Time.deltaTime, 0);
			
			sum += 60 * Time.deltaTime;
			yield return 0;
		}
		tutorial.SetActive(true);
		
		//wait for few seconds of seeing rule
		yield return new WaitForSeconds(4.2f);
		
		sum = 0;
		// Turns back at the same rate through the same angle before hiding the tutorial.
		while(true){
			if (sum > 160)
				break;
			
			boy.transform.Rotate(0, -60 * Time.deltaTime, 0);
			
			sum += 60 * Time.deltaTime;
			yield return 0;
		}
		tutorial.SetActive(false);
	}
}
