/*
 * Help button for arcade mode. A click calls onHelpPressed on the GameManager of the main camera
 * and shows an immediate-mode overlay of ten icons with localized captions; the next mouse press
 * seen in OnGUI calls onResume and hides it. Outside arcade mode the textures are never loaded and
 * the button sprite is turned off. A one-second lock after each opening keeps clicks from
 * reopening the help at once.
 */
using UnityEngine;
	public class mHelpButton : MonoBehaviour {
    /// <summary>
    /// True while the overlay is drawn; OnClick sets it and the first mouse press seen in OnGUI
    /// clears it.
    /// </summary>
    private bool displayHelp = false;
    private Texture2D bigKeeper,smallKeeper,bigBall,smallBall,Fire,Ice,Death,Arcane,TripleBallon,Bonus3Ball;
    private string language;
    private float iconSize;
    private GameObject bg;
    public GUIStyle customGuiStyle;
    /// <summary>
    /// Set for helpDisableDuration seconds after the help opens; while set, OnClick does nothing.
    /// </summary>
    private bool disableHelp = false;
    private float helpDisableDuration = 1.0f;

	void Start () {

        language = Application.systemLanguage.ToString();

        bg = GameObject.Find("HelpingBg");

      // Textures are loaded from Resources by file name only here, so the overlay relies on arcade
      // mode being on at Start.
      if (VeryFirstMenuManager.arcadeMode) {
					smallKeeper = Resources.Load("gardien-") as Texture2D;
					bigKeeper = Resources.Load("gardien+") as Texture2D;
					bigBall = Resources.Load("ballon+") as Texture2D;
					smallBall = Resources.Load("ballon-") as Texture2D;
					Fire = Resources.Load("feu") as Texture2D;
					Ice = Resources.Load("glace") as Texture2D;
					Death = Resources.Load("sombre") as Texture2D;
					Arcane = Resources.Load("arcane") as Texture2D;
					TripleBallon = Resources.Load("x3") as Texture2D;
					Bonus3Ball = Resources.Load("+3") as Texture2D;
                    // Font size scales with the shorter screen side: on 1920 by 1080 it is 1080 /
                    // 30 = 36.
                    customGuiStyle.fontSize = Mathf.Min(Screen.width, Screen.height) / 30;
      } else {
        this.GetComponent<UISlicedSprite>().enabled = false;

      }
	}
	
    void OnClick()
    {
        if (VeryFirstMenuManager.arcadeMode && !displayHelp && !disableHelp)
        {

            displayHelp = true;
            Camera.main.GetComponent<GameManager>().onHelpPressed();

            //disable help for a certain time
            disableHelp = true;
            // Invoke calls enableHelp by name after the delay, which clears the lock.
            Invoke("enableHelp", helpDisableDuration);
        }
    }

    private void enableHelp()
    {
        disableHelp=false;
    }

    /// <summary>
    /// OnGUI can run several times per frame; each call either draws the overlay or keeps the
    /// background panel disabled.
    /// </summary>
    void OnGUI() 
    {
		if (displayHelp) 
        {
            if (Input.GetMouseButtonDown(0))
            {
                Camera.main.GetComponent<GameManager>().onResume();
                displayHelp = false;
            }
            else
            {
                // Icons are a fifth of the shorter side, using integer division: 1080 / 5 = 216 on
                // a 1920 by 1080 screen.
                if (Screen.height < Screen.width)
                {
                    iconSize = Screen.height / 5;
                }
                else
                {
                    iconSize = Screen.width / 5;
                }

                bg.GetComponent<UIPanel>().enabled = true;

                // Left column: five icons at x 0, one per sixth of the height, so on a 1080-pixel
                // screen the rows start at 180, 360, 540, 720 and 900.
                GUI.DrawTexture(new Rect(0, Screen.height / 6, iconSize, iconSize), smallKeeper);
                GUI.DrawTexture(new Rect(0, 2 * Screen.height / 6, iconSize, iconSize), bigKeeper);
                GUI.DrawTexture(new Rect(0, 3 * Screen.height / 6, iconSize, iconSize), smallBall);
                GUI.DrawTexture(new Rect(0, 4 * Screen.height / 6, iconSize, iconSize), bigBall);
                GUI.DrawTexture(new Rect(0, 5 * Screen.height / 6, iconSize, iconSize), Bonus3Ball);


                // Captions sit right of their icons, raised by a sixth of the icon size (36 pixels
                // for 216), with width Screen.width / 3.5 and height a sixth of the screen. Their
                // text is looked up by the same names as the textures, in the system language read
                // at Start.
                GUI.Label(new Rect(iconSize, Screen.height / 6 - iconSize / 6, Screen.width / 3.5f, Screen.height / 6), Strings.getString("smallKeeper",language), customGuiStyle);
                GUI.Label(new Rect(iconSize, 2 * Screen.height / 6 - iconSize / 6, Screen.width / 3.5f, Screen.height / 6), Strings.getString("bigKeeper",language), customGuiStyle);
                GUI.Label(new Rect(iconSize, 3 * Screen.height / 6 - iconSize / 6, Screen.width / 3.5f, Screen.height / 6), Strings.getString("smallBall",language), customGuiStyle);
                GUI.Label(new Rect(iconSize, 4 * Screen.height / 6 - iconSize / 6, Screen.width / 3.5f, Screen.height / 6), Strings.getString("bigBall",language), customGuiStyle);
                GUI.Label(new Rect(iconSize, 5 * Screen.height / 6 - iconSize / 6, Screen.width / 3.5f, Screen.height / 6), Strings.getString("Bonus3Ball",language), customGuiStyle);

                // Right column starts at half the screen width and uses the same rows and caption
                // layout.
                GUI.DrawTexture(new Rect(Screen.width / 2, Screen.height / 6, iconSize, iconSize), TripleBallon);
                GUI.DrawTexture(new Rect(Screen.width / 2, 2 * Screen.height / 6, iconSize, iconSize), Fire);
                GUI.DrawTexture(new Rect(Screen.width / 2, 3 * Screen.height / 6, iconSize, iconSize), Ice);
                GUI.DrawTexture(new Rect(Screen.width / 2, 4 * Screen.height / 6, iconSize, iconSize), Death);
                GUI.DrawTexture(new Rect(Screen.width / 2, 5 * Screen.height / 6, iconSize, iconSize), Arcane);

                GUI.Label(new Rect(Screen.width / 2 + iconSize, Screen.height / 6 - iconSize / 6, Screen.width / 3.5f, Screen.height / 6), Strings.getString("TripleBallon",language), customGuiStyle);
                GUI.Label(new Rect(Screen.width / 2 + iconSize, 2 * Screen.height / 6 - iconSize / 6, Screen.width / 3.5f, Screen.height / 6), Strings.getString("Fire",language), customGuiStyle);
                GUI.Label(new Rect(Screen.width / 2 + iconSize, 3 * Screen.height / 6 - iconSize / 6, Screen.width / 3.5f, Screen.height / 6), Strings.getString("Ice",language), customGuiStyle);
                GUI.Label(new Rect(Screen.width / 2 + iconSize, 4 * Screen.height / 6 - iconSize / 6, Screen.width / 3.5f, Screen.height / 6), Strings.getString("Death",language), customGuiStyle);
                GUI.Label(new Rect(Screen.width / 2 + iconSize, 5 * Screen.height / 6 - iconSize / 6, Screen.width / 3.5f, Screen.height / 6), Strings.getString("Arcane",language), customGuiStyle);
            }
		}
        else
        {
            // Keeps the background panel disabled whenever the help is not shown.
            bg.GetComponent<UIPanel>().enabled = false;
        }
     }
	
}
