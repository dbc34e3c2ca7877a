/*
 * Keeps one scene-persistent component that posts a fixed story to Facebook through the Soomla
 * Profile library. Start registers login handlers and initializes the library, and a post request
 * either publishes at once or logs in first.
 */
using UnityEngine;
using Soomla.Profile;
using UnityEngine.UI;
using SmartLocalization;

public class SocialShare : MonoBehaviour {
	public static SocialShare instance;
	bool isFBLoggedIn;
	bool isTwitterLoggedIn;
	/// <summary>
	/// Marks a post that is waiting for login to finish, so the login handler publishes it once and
	/// then clears the flag.
	/// </summary>
	bool doPublish;
	string msg;
	// Use this for initialization

	void Awake()
	{
		// The first instance survives scene loads, and any later copy destroys its own object.
		if (instance == null) {
			DontDestroyOnLoad (gameObject);
			instance = this;	
		}else if(instance != this){
			Destroy(gameObject);
		}
	}

	void Init()
	{	
		
		// Only a finished login sets the logged-in flag, and a failed login is only logged.
		ProfileEvents.OnLoginFinished += (UserProfile user, string payload) => {
			isFBLoggedIn = true;
			if(doPublish){
				doPublish = false;
				PublishFB();
			}
		};

		ProfileEvents.OnLoginFailed += (Provider provider, string str1, string str2) => {
			Debug.Log(str1+str2);
		};

		SoomlaProfile.Initialize();  
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
	}

	void Start () {
		Init ();
	}
	// Update is called once per frame
	void Update () {
		
	}
	void PublishFB()
	{
		string appid = "com.examplestudio.animalfood";
		SoomlaProfile.UpdateStory(Provider.FACEBOOK,
			"Did you download Serve Up?",
			"Bon Appetit and Serve Up!",
			"Example Studio",
			"Bagel and Friends",
				"https://play.google.com/store/apps/details?id="+appid,
			"http://www.studio.example/wp-content/uploads/2015/11/icon2-150x150.png",
			string.Empty); // Pass an optional payload
	}
	public void PostFaceBook()
	{
		if(isFBLoggedIn){
			PublishFB();
		}else{
			// Set before Login so the login-finished handler knows to publish.
			doPublish = true;
			SoomlaProfile.Login(Provider.FACEBOOK);
		}
	}
	void PublishTwitter()
	{
		
	}
	public void PostTwitter()
	{
		
	}
}
