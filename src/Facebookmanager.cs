using UnityEngine;
using System.Collections;



public class Facebookmanager : MonoBehaviour {

    private Texture2D lastResponseTexture;
    private string lastResponse = string.Empty;
    string ApiQuery = string.Empty;

    // Use this for initialization
    void Awake(){	

		if (!Facebook.Unity.FB.IsInitialized) {
			Facebook.Unity.FB.Init ();
		} else {
			// Already initialized, signal an app activation App Event
			Facebook.Unity.FB.ActivateApp();
		}
	}

	public void LogIn(){

		Facebook.Unity.FB.LogInWithReadPermissions (callback: this.OnLogIn);
	}

	void OnLogIn (Facebook.Unity.ILoginResult result){

		if (Facebook.Unity.FB.IsLoggedIn) {
			// AccessToken class will have session details
			var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;

			// Posting waits one second after sign-in; Invoke finds the method by name, so renaming
			// PostImageShot stops the post without a compile error.
			Invoke ("PostImageShot",1);

		} else {
			Debug.Log("Canceled Login");

		}

	}

	public void Share(){

		Facebook.Unity.FB.ShareLink(
			new System.Uri("https://video.example/games/videos/1000000000000000/"),
			"TunnelTrouble! Love this game!",
			"Wow..! Amazing GamePlay, Lots Of Fun.!!",
			new System.Uri("https://files.example/icon.png"),
			callback: OnShare);

	}

	void OnShare(Facebook.Unity.IShareResult result){
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error)) {
			Debug.Log("ShareLinkError: " + result.Error);
		} else {
			if (!string.IsNullOrEmpty(result.PostId)) {
				// Print post identifier of the shared content
				Debug.Log(result.PostId);
			} else {
				// Share succeeded without postID
				Debug.Log("Share success");
			}

			// Every successful share grants the reward, with or without a post id.
			PlayerPrefs.SetInt ("unlockmine",2);
			PlayerPrefs.SetInt ("minelevel", 2);
		}
	}
	void PostImageShot(){
		// Also started by name, so this string must keep matching ShareImageShot.
		StartCoroutine ("ShareImageShot");
	}

	IEnumerator ShareImageShot()
	{
		// ReadPixels copies from the current render target, so it must run after rendering
		// finishes or it captures an incomplete frame.
		yield return new WaitForEndOfFrame();
		Texture2D screenTexture = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,true);
		screenTexture.ReadPixels(new Rect(0,0,Screen.width,Screen.height),0,0);
		screenTexture.Apply();

		byte[] dataToSave = screenTexture.EncodeToPNG();
		Destroy(screenTexture);

		string destination = System.IO.Path.Combine(Application.persistentDataPath, "image");
		// Each capture overwrites the same file.
		System.IO.File.WriteAllBytes(destination, dataToSave);
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", dataToSave, "InteractiveConsole.png");

		Facebook.Unity.FB.API("me/photos", Facebook.Unity.HttpMethod.POST, this.Callback, wwwForm);
	}
	private void Callback(Facebook.Unity.IGraphResult result)
	{
		this.lastResponseTexture = null;

		if (result.Error != null)
		{
			this.lastResponse = "Error Response:\n" + result.Error;
		}
		else if (!this.ApiQuery.Contains("/picture"))
		{
			this.lastResponse = "Success Response:\n" + result.ToString();
		}
		else
		{
			this.lastResponseTexture = result.Texture;
			this.lastResponse = "Success Response:\n";
		}
	}

}
