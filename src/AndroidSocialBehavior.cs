/*
 * Captures the screen and hands it to an Android share intent, together with a message that
 * carries the scene manager's best time. Each share method starts a coroutine that does the work.
 * The coroutine shows the shared image and waits for the end of the frame. It then reads the
 * screen into a texture, plays the shutter sound and the image animation, sends the intent and
 * frees the texture. ImageOffDelay then hides and resets the image. Awake and Start must both have
 * run before a share, because they cache the components the coroutines use.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class AndroidSocialBehavior : MonoBehaviour {

	//Android Screenshot
	public GameObject sharedImageObj;
	private Image sharedImageClass;
	private RectTransform sharedImageRectTransform;
	public AudioSource cameraShutterSnd;
	private Animator sharedImageAnimator;
	private GameObject sceneManagerObj;
	private SceneManager sceneManagerClass;
	
	/// <summary>
	/// sharedImageObj must be assigned in the inspector, since its components are fetched from it
	/// here.
	/// </summary>
	void Awake() {
		sharedImageRectTransform = sharedImageObj.GetComponent<RectTransform>();
		sharedImageClass = sharedImageObj.GetComponent<Image>();
		sharedImageAnimator = sharedImageObj.GetComponent<Animator>();
	}
	void Start() {
		// An object tagged SceneManager must exist, because its bestTime is read when a share
		// runs.
		sceneManagerObj = GameObject.FindGameObjectWithTag("SceneManager");
		sceneManagerClass = sceneManagerObj.GetComponent<SceneManager>();
	}
	
	//called from UI.
	public void ShareFacebook() {
		StartCoroutine(PostFacebookScreenshotAndText());
	}

	public void ShareTwitter() {
		StartCoroutine(PostTwitterScreenshotAndText());
	}

	IEnumerator PostFacebookScreenshotAndText() {
		sharedImageRectTransform.anchoredPosition = Vector2.zero;
		sharedImageRectTransform.sizeDelta = new Vector2(1180, 730);
		sharedImageClass.enabled = true;
		// ReadPixels only sees a finished frame after this point, so the capture includes the
		// image enabled above.
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		// The frame has already been rendered, so this resize shows up in later frames, not in the
		// capture.
		sharedImageRectTransform.sizeDelta = new Vector2(width, height);
		var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0 );
		tex.Apply();
		cameraShutterSnd.Play();
		sharedImageAnimator.SetTrigger("MoveImage");
		yield return new WaitForSeconds(0.01f);
		string myTime = vp_TimeUtility.TimeToString(sceneManagerClass.bestTime, false, true, true, false, true, false, ':');
		AndroidSocialGate.StartShareIntent("Share Best Time From Balancing Act", "Check out my best time in Balancing Act : " + myTime + " https://apps.example/balancing-act https://store.example/balancing-act", tex, "facebook.katana");
		
		// Each share allocates a new screen-sized texture, and this frees it once the share call
		// returns.
		Destroy(tex);
		// It is started by name so that it can also be stopped by name.
		StartCoroutine("ImageOffDelay");
	}
	
	/// <summary>
	/// Runs the same steps as the Facebook version; only the message text and the target string
	/// differ.
	/// </summary>
	IEnumerator PostTwitterScreenshotAndText() {
		sharedImageRectTransform.anchoredPosition = Vector2.zero;
		sharedImageRectTransform.sizeDelta = new Vector2(1180, 730);
		sharedImageClass.enabled = true;
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		sharedImageRectTransform.sizeDelta = new Vector2(width, height);
		var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		cameraShutterSnd.Play();
		sharedImageAnimator.SetTrigger("MoveImage");
		yield return new WaitForSeconds(0.01f);
		string myTime = vp_TimeUtility.TimeToString(sceneManagerClass.bestTime, false, true, true, false, true, false, ':');
		AndroidSocialGate.StartShareIntent("Share Best Time From Balancing Act", "Check out my best time in Balancing Act : " + myTime + " @example_studio https://apps.example/balancing-act https://store.example/balancing-act", tex, "twi");
		
		Destroy(tex);
		StartCoroutine("ImageOffDelay");
	}
	/// <summary>
	/// Half a second later, puts the image back into the hidden state, with zero position and 1180
	/// by 730 size.
	/// </summary>
	IEnumerator ImageOffDelay() {
		yield return new WaitForSeconds(0.5f);
		sharedImageClass.enabled = false;
		sharedImageRectTransform.anchoredPosition = Vector2.zero;
		sharedImageRectTransform.sizeDelta = new Vector2(1180, 730);
		StopCoroutine("ImageOffDelay");
	}
}
