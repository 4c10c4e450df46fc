/*
 * Downloads a text list of house ads and picks one row. It then downloads that ad's frames and,
 * when PlayVideoAddGlowNight is called, plays them as a looping image sequence on
 * MovieTextureObject. Update drives everything by polling: it waits first for the list, then for
 * every frame download, and only then sets readyToPlay. YesPressed opens the ad's link.
 * EnteringGameOverMenu schedules an interstitial once at least 45 seconds have passed since the
 * timer was last reset.
 */
using UnityEngine;

public class jAddsReader : MonoBehaviour {


    WWW wwtext;
    bool gotText;
    string GAMELINKURL;

    public GameObject jAddsMenu;
    public GameObject MovieTextureObject;
    public bool PlayingVideo;
    public int numberOfFrames;
    public Texture[] images;
	public string[] urls;
	public WWW[] wwwList;
    int currentFrame;
    float frameTimer = 0;
    float secondsPerFrame;

    public bool showAdds = true;
    float lastSeenAddTimer;
    bool readyToPlay;
    string MyGameName = "TunnelTrouble3D";
    public void SetShowAdds(bool purchased)
    {
        showAdds = true;
        if (showAdds)
        {
            readyToPlay = false;
            PlayingVideo = false;
            gotText = false;
            // Resetting gotText and readyToPlay makes Update parse the new list and reload the
            // frames from scratch.
            wwtext = new WWW("http://ads.example/glownight/GlowNightAdds.txt");
        }
    }
    void Awake()
    {
        SetShowAdds(true);
    }

    void initAdds() { 
    }

    void StartAdds() {
        PlayBanner();
    }

    public void EnteringBuyShips() { 
        HideBanner();
    }
    public void ExitBuyShips() { 
        PlayBanner(); 
    }
    
    public void EnteringGamePlayMenu() { 
        HideBanner(); 
    }
    public void EnteringGameOverMenu() {
        if (lastSeenAddTimer >= 45f)
        {
            lastSeenAddTimer = 0;
            Invoke("PlayInterAdd", 2f);
        }
        PlayBanner(); 
    }
    public void PlayInterAdd()
    {
        if (showAdds)
        {
        }
    }
    public void PlayBanner() { 
     if(showAdds){ 
        }
    }
    public void HideBanner(){ 
    }

    public void PlayVideoAddGlowNight() { 
    
    if(readyToPlay && showAdds){
        PlayingVideo = true;
        jAddsMenu.SetActive(true);
        }
    }
    private void StopVideoAdd()
    {
        PlayingVideo = false;
        jAddsMenu.SetActive(false);
    }
    public void StopAllAdds()
    {
        showAdds = false;
        StopVideoAdd();
    }

    // Update is called once per frame
    void Update(){
        lastSeenAddTimer += Time.deltaTime;
        if (gotText && showAdds) {
            bool readyCheck = true;
			if(numberOfFrames > 0){
                for (int i = 0; i < numberOfFrames; i++)
				{
					// While the video is playing, the downloads are not checked.
					if (!PlayingVideo && !wwwList[i].isDone)
					{
						readyCheck = false;
					}
				}


				if (!readyToPlay && readyCheck) {
					for (int i = 0; i < numberOfFrames; i++)
					{
						images[i] = wwwList[i].texture;
					}
					readyToPlay = true;
				}
			}

            if (PlayingVideo && jAddsMenu.activeSelf) {
                frameTimer += Time.deltaTime;
                if (frameTimer >= secondsPerFrame) {
                    currentFrame++;
                    // Frames loop; with 4 frames the index goes 0, 1, 2, 3, 0.
                    if (currentFrame >= numberOfFrames)
                    {
                        currentFrame = 0;
                    }
                    frameTimer = 0;
                }
                MovieTextureObject.GetComponent<Renderer>().material.mainTexture = images[currentFrame];
            }
        }

        if (showAdds && wwtext != null && wwtext.error == null && wwtext.isDone && !gotText) {
			gotText = true;
			string[] rows = wwtext.text.Split ('\n');
			// The integer Range excludes its upper bound, so with 4 rows only rows 0 to 2 can be
			// picked first.
			int whichRow = UnityEngine.Random.Range (0, rows.Length - 1);
            if (whichRow >= rows.Length)
            {
                return;
            }
			string[] stringSplit = rows [whichRow].Split ('*');
            // A row naming this game is swapped for the next row, wrapping to row 0 after the
            // last.
            if (stringSplit[0] == MyGameName)
            {
                whichRow++;
                if (whichRow >= rows.Length)
                {
                    whichRow = 0;
                }
                stringSplit = rows[whichRow].Split('*');
            }
            // A row needs five '*'-separated fields: name, frame base URL, frame count, seconds
            // per frame and link. gotText is already true, so a short row is not retried.
            if (stringSplit.Length < 5)
            {
                return;
            }
				float.TryParse (stringSplit [3], out secondsPerFrame);
				GAMELINKURL = stringSplit [4];
            Debug.Log(GAMELINKURL);
			// A failed parse leaves 0, and with no frames readyToPlay is never set. A negative
			// count is clamped to 0 so the arrays can be created.
			int.TryParse (stringSplit [2], out numberOfFrames);
            if (numberOfFrames < 0)
            {
                numberOfFrames = 0;
            }
            Debug.Log(numberOfFrames);
				images = new Texture[numberOfFrames];
				urls = new string[numberOfFrames];
				wwwList = new WWW[numberOfFrames];
				
			for (int j = 0; j < numberOfFrames; j++) {
					// Frame URLs are the base plus the index and ".png"; for example, base B with
					// 3 frames requests B0.png, B1.png and B2.png.
					urls [j] = stringSplit [1] + j + ".png";
					wwwList [j] = new WWW (urls [j]);
				}
		
    	}

    }
    public void YesPressed() {
        StopVideoAdd();
        Application.OpenURL (GAMELINKURL);
        }
    public void NoPressed() {
        StopVideoAdd(); 
        Debug.Log("NO");
    }
}
