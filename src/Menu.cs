/*
 * Runs the game's screens as a three-state machine drawn in OnGUI: a menu with Wiimote and
 * brain-control play buttons, an in-game view with score, speed, bullets and attention bar, and a
 * game-over view with a return button. Other scripts share score, bullets, attention, cursor
 * position and mode flags through SP, and Update refreshes attention from the headset each frame.
 */
using UnityEngine;


public class Menu : MonoBehaviour {


	public enum GameState	{menu,game,gameOver}
	
	public static Menu SP;
	
	public Texture2D connectButton; 
	public Texture2D playButtonWii; 
	public Texture2D playButtonMind;
	public Texture2D returnButton; 
	public Texture2D statusBar; 
	public Texture2D logo;
	public Texture2D on;
	public Texture2D off;
	
	public Texture2D cursor,cursorshot;
	public Texture2D attentionFull,attentionEmpty;
	
	public GUIStyle nullstyle;
	public Transform menuPlane;
	public Transform planeSpawnpoint;
	
	public Transform paperPlane;
	public string portName="COM3";
	public bool wiiMoteConnection = false;
	public bool thinkGearConnection = false;

	/// <summary>
	/// Cursor position in GUI pixels with a top-left origin; UniWiiCheck writes it, and the buttons
	/// and shooting read it.
	/// </summary>
	public Vector2 Wii_Screenpos;
	public bool Wii_A = false;
	
	public float attention = 0;
	
	/// <summary>
	/// True from a play press until the return button, hiding the menu buttons so they fire only
	/// once per round.
	/// </summary>
	private bool startAnim = false;
	private bool connectAttempt = false;
	private bool Shot;

	public int score = 0;
	public int Highscore = 0;
	public int bullets = 5;
	
	public AudioClip click;
	private float showattent;
	
	public bool WiiMove = false;
	
	public GameState gameState = GameState.menu;
	
	void Start () {
		SP=this;
	}

	void ResetConnectAttempt()
	{
		connectAttempt=false;
	}

	void OnGUI () {

	switch(gameState)
	{
		case GameState.menu:
				GUI.DrawTexture(DrawCenter(5,logo),logo);
				
				if(!startAnim)
					DrawShadowText(new Rect((Screen.width/2)-50,(Screen.height/2),1000,100),"Highscore: "+Highscore);
				
					// A press counts either as a mouse click or as the Wii cursor inside the same
					// rectangle while A is held.
					if(!startAnim)
					if(GUI.Button(DrawCenter((int)(0.55f*Screen.height),playButtonWii),playButtonWii,nullstyle) || (DrawCenter((int)(0.55f*Screen.height),playButtonWii).Contains(Wii_Screenpos) && UniWiiCheck.SP.wiiButton_A()))
					{	
						// Only this button turns on Wii-move mode, where pitch steers and
						// attention sets game speed.
						WiiMove=true;
						bullets=5;
						score=0;
						startAnim=true;
						audio.PlayOneShot(click);
						menuPlane.animation.Play("start");
						// CleanUp clears the last round's objects now, before StartGame fires one
						// second later.
						Invoke("StartGame",1);
						CleanUp();
					}
					
					if(!startAnim)
					if(GUI.Button(DrawCenter((int)(0.7f*Screen.height),playButtonMind),playButtonMind,nullstyle) || (DrawCenter((int)(0.7f*Screen.height),playButtonMind).Contains(Wii_Screenpos) && UniWiiCheck.SP.wiiButton_A()))
					{
						bullets=5;
						score=0;
						startAnim=true;
						audio.PlayOneShot(click);
						menuPlane.animation.Play("start");
						Invoke("StartGame",1);
						CleanUp();
					}
					
					if(!startAnim)
				{
					GUI.DrawTexture(DrawCenter(Screen.height-statusBar.height,statusBar),statusBar);
					
					if(wiiMoteConnection)
						GUI.DrawTexture(new Rect(Screen.width/2+125,Screen.height-67,on.width, on.height),on);
					else
						GUI.DrawTexture(new Rect(Screen.width/2+125,Screen.height-65,off.width, off.height),off);
					
					
					
					if(ThinkGearController.SP.connected)
					{
						GUI.DrawTexture(new Rect(Screen.width/2+125,Screen.height-27,on.width, on.height),on);
					}
					else
					{
						GUI.DrawTexture(new Rect(Screen.width/2+125,Screen.height-25,off.width, off.height),off);
					}
					
				}
		break;
		case GameState.game:
		
				if(WiiMove)
				DrawShadowText(new Rect(Screen.width-200,5,1000,100),"Gamespeed: "+Time.timeScale.ToString("F1")+"x");
			
				DrawShadowText(new Rect(5,5,1000,100),"Score: "+score);
				DrawShadowText(new Rect(5,25,1000,100),"Highscore: "+Highscore);
				
				if(wiiMoteConnection && !WiiMove)
				DrawShadowText(new Rect(5,75,1000,100),"Bullets: "+bullets);
			
				// The bar eases toward the attention value at rate 2 per second, so sudden jumps
				// do not flicker.
				// OnGUI runs for several events a frame, so the bar steps at repaint alone.
				if(Event.current.type == EventType.Repaint)
				showattent = Mathf.Lerp(showattent,attention,Time.deltaTime*2);
			
				  GUI.DrawTexture(new Rect(5,Screen.height-5-attentionFull.height,attentionFull.width,attentionFull.height),attentionEmpty);
			      // Width and texture coordinates both scale by showattent, so the texture is
			      // cropped rather than squeezed; 0.4 shows its left 40%.
			      GUI.DrawTextureWithTexCoords(new Rect(5,Screen.height-5-attentionFull.height,attentionFull.width*showattent,attentionFull.height), attentionFull, new Rect(0,0,showattent,1));
			break;
		case GameState.gameOver:

				if(!Music.SP.IsPlaying())
					Music.SP.StartMusic();
			
				DrawShadowText(new Rect((Screen.width/2)-50,(Screen.height/2),1000,100),"Your score: "+score);
			
			// Highscore only updates when return is pressed, so this message stays up for the
			// whole game-over screen.
			if(score>Highscore)
				DrawShadowText(new Rect((Screen.width/2)-70,(Screen.height/2)+50,1000,100),"New Highscore!");
				
				if(GUI.Button(DrawCenter((int)(0.84f*Screen.height),returnButton),returnButton,nullstyle) || (DrawCenter((int)(0.84f*Screen.height),returnButton).Contains(Wii_Screenpos) && UniWiiCheck.SP.wiiButton_A()))
					{
					menuPlane.animation.Rewind();
					Music.SP.StartMusic();
					CleanUp();
					if(score>Highscore)
						Highscore = score;
					audio.PlayOneShot(click);
					connectAttempt=false;
					startAnim=false;
					gameState=GameState.menu;
					}
			break;
		}
		// The Wii cursor is drawn outside Wii-move mode only; during a shot the shot sprite sits
		// under the normal cursor.
		if(!WiiMove) {
			if(Shot)
			GUI.DrawTexture(new Rect(Wii_Screenpos.x-cursor.width/2,Wii_Screenpos.y-cursorshot.height/2,cursorshot.width,cursorshot.height),cursorshot);
			GUI.DrawTexture(new Rect(Wii_Screenpos.x-cursor.width/2,Wii_Screenpos.y-cursor.height/2,cursor.width,cursor.height),cursor);
		}
	}
	
	/// <summary>
	/// Draws text twice, black offset one pixel down-right, then white on top, leaving GUI.color
	/// white.
	/// </summary>
	void DrawShadowText(Rect pos,string text)
	{
	 
		GUI.color = Color.black;
		GUI.Label(new Rect(pos.x+1,pos.y+1,pos.width,pos.height),text,nullstyle);
		GUI.color = Color.white;
		GUI.Label(pos,text,nullstyle);
	}
	
	/// <summary>
	/// Shows the shot cursor for 0.05 seconds after each shot.
	/// </summary>
	public void shot()
	{
		Shot = true;
		Invoke("stopShot",0.05f);
	}
	
	void stopShot()
	{
		Shot = false;
	}

	/// <summary>
	/// Removes every clone of the four round prefabs; Instantiate names copies with a (Clone)
	/// suffix.
	/// </summary>
	void CleanUp()
	{
		// Each pass removes at least one object at once through DestroyImmediate, so Find finally
		// returns null and the loop ends.
		while(GameObject.Find("GameOver(Clone)")!=null)
		{
			DestroyObject(GameObject.Find("GameOver(Clone)"));
			DestroyImmediate(GameObject.Find("GameOver(Clone)"));
			Destroy(GameObject.Find("GameOver(Clone)"));
		}
		
		while(GameObject.Find("coin(Clone)")!=null)
		{
			DestroyObject(GameObject.Find("coin(Clone)"));
			DestroyImmediate(GameObject.Find("coin(Clone)"));
			Destroy(GameObject.Find("coin(Clone)"));
		}
			
		while(GameObject.Find("brickwall(Clone)")!=null)
		{
			DestroyObject(GameObject.Find("brickwall(Clone)"));
			DestroyImmediate(GameObject.Find("brickwall(Clone)"));
			Destroy(GameObject.Find("brickwall(Clone)"));
		}
		
		while(GameObject.Find("RING(Clone)")!=null)
		{
			DestroyObject(GameObject.Find("RING(Clone)"));
			DestroyImmediate(GameObject.Find("RING(Clone)"));
			Destroy(GameObject.Find("RING(Clone)"));
		}
	}

	void StartGame()
	{
		Music.SP.StartMusic();
		gameState = GameState.game;
		Instantiate(paperPlane,planeSpawnpoint.position,Quaternion.Euler(270,270,0));
	}

	/// <summary>
	/// Returns the image's rect centred horizontally with its top at height; an 800-wide screen and
	/// 200-wide image give x 300.
	/// </summary>
	Rect DrawCenter(int height,Texture2D img)
	{
		return new Rect(Screen.width/2-(img.width/2),height,img.width,img.height);
	}
	
	void Update () {

		if(ThinkGearController.SP.connected)
		{	
		// Scales the reading to a fraction, e.g. 65 becomes 0.65, which the bar and steering treat
		// as 0 to 1.
		attention = ThinkGearController.SP.GetDataValue(2)/100f;
		}
	}
}
