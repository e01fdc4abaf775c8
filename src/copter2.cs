/*
 * Flies the player plane. Start plays its animation, shows the countdown after 0.5 s, and
 * StartFlying 2.5 s later turns on sound, music and obstacle spawning. While started, Update adds
 * score and steers by headset attention, Wiimote pitch or any key, and triggers collect coins,
 * rings and bullets or end the game on a brick. EndGame drops the plane under gravity, then
 * switches Menu to game over and destroys the plane one and two seconds later.
 */
using UnityEngine;

public class copter2 : MonoBehaviour {
	
	public float speed = 0.1f;
	private float power = 1f;
	private bool recharged = true;
	private float attention;
	private bool started;
	private Transform bullet;

	public AudioClip coin;
	public AudioClip checkpoint; 
	public AudioClip death;
	public AudioClip gunShot;
	public AudioClip reload;
	public AudioClip breakstone;
	public Transform GameOver;
	RaycastHit hit;
	
	bool powerUp;
	int timer = 0;
	float oldAtten = 0;
	
	
	void Start () {
		animation.Play();
		Invoke("CountDown",0.5f);
	}
	
	// Update is called once per frame
	void Update () {
	if(started)
		{
			if(Input.GetKeyDown(KeyCode.F12))
				EndGame();
			
		// Score rises by one when the per-frame counter hits 30, so the rate follows frame rate:
		// the first point comes at frame 31, then one every 30 frames.
		if(timer==30)
		{
			Menu.SP.score++;
			timer=0;
		}
		timer++;
		
		
			// Brain mode wins whenever the headset is connected outside Wii mode; the keyboard is
			// the fallback.
			if(ThinkGearController.SP.connected && !Menu.SP.WiiMove)
			{
				attention = Menu.SP.attention;
				MoveMind();
			}
			else
			if(Menu.SP.WiiMove && Menu.SP.wiiMoteConnection)
			{
				MoveWii();
				
				
				attention = Mathf.Lerp(attention,Menu.SP.attention,Time.deltaTime*2);
				
				// Attention 0.5 gives game speed 2x and music pitch 1.05; EndGame sets both back
				// to 1.
				Time.timeScale = 1+(attention*2);
				Music.SP.SetPitch(1+(attention/10));
			}
			else
			{
				MoveKeyboard();
			}
		}
	}

	
	void CountDown()
	{
		Countdown.SP.CountdownAnimation();
		Invoke("StartFlying",2.5f);
	}
	
	void StartFlying()
	{
		started = true;
		audio.Play();
		Music.SP.StartMusic();
		ObjectSpawner.SP.StartSpawning();
	}
	

	void MoveWii()
	{
       	// Pitch is negated, scaled and clamped to ±1 as a velocity change each frame; pitch -30
       	// adds 0.05 upward.
       	rigidbody.AddForce(0,Mathf.Clamp(-UniWiiCheck.SP.pitch/60*0.1f,-1,1),0,ForceMode.VelocityChange);
	
	
		transform.rotation = Quaternion.LookRotation(new Vector3(-rigidbody.velocity.y,10,0),Vector3.right);
	}
	
	void MoveMind()
	{
		// Lift beats the constant sink only when attention exceeds 0.5/0.9, about 0.56.
		rigidbody.AddForce(new Vector3(0,attention*0.9f*speed,0));
		rigidbody.AddForce(new Vector3(0,-0.5f*speed,0));
		
		transform.rotation = Quaternion.LookRotation(new Vector3(-rigidbody.velocity.y,10,0),Vector3.right);
		
		
		if(UniWiiCheck.SP.wiiButton_A() && recharged && Menu.SP.bullets>0)
			{
				Menu.SP.bullets--;
				// Wii_Screenpos has a top-left origin, so y is flipped for the camera's
				// bottom-left screen space.
				Ray ray = Camera.main.ScreenPointToRay(new Vector2(Menu.SP.Wii_Screenpos.x+12,Screen.height-Menu.SP.Wii_Screenpos.y+25));
				
				recharged = false;
				Invoke("Recharge",0.65f);
				Menu.SP.shot();
				audio.PlayOneShot(gunShot);
				if(Physics.Raycast(ray, out hit, 10000.0F)) {
					if(hit.transform.tag == "coin")
					{
						Destroy(hit.transform.gameObject);
						audio.PlayOneShot(coin);
					}
					
					if(hit.transform.tag == "brick")
					{
						audio.PlayOneShot(breakstone);
						Destroy(hit.transform.gameObject);
					}
					
				}
			}
	}
	
	void Recharge()
	{
		recharged = true;
	}
	
	void OnTriggerEnter(Collider other){
		// After the crash the falling plane touches nothing more.
		if(!started)
			return;

		if(other.transform.tag == "coin")
		{
			audio.PlayOneShot(coin);
			Menu.SP.score += 50;
			Destroy(other.gameObject);
		}
		
		if(other.transform.tag == "ring")
		{
			// Untagging the ring lets each ring score only once.
			other.transform.tag = "Untagged";
			audio.PlayOneShot(checkpoint);
			Menu.SP.score +=100;
		}
		
		if(other.transform.tag =="bullets")
		{
			audio.PlayOneShot(reload);
			Menu.SP.bullets+=3;
			Destroy(other.gameObject);
		}
		
		if(other.transform.tag == "brick"){
			EndGame();
		}
	}
	
	void EndGame()
	{
		Menu.SP.WiiMove = false;
		Time.timeScale = 1;
		Music.SP.SetPitch(1);
		Music.SP.StopMusic();
		Instantiate(GameOver,new Vector3(10,10,-13),Quaternion.Euler(90,180,0));
		audio.PlayOneShot(death);
		Invoke("ShowScore",1);
		rigidbody.useGravity = true;
		rigidbody.freezeRotation = false;
		
		started = false;
		
		ObjectSpawner.SP.StopSpawning();
	}
	
	void ShowScore()
	{
		audio.Stop();
		Menu.SP.gameState = Menu.GameState.gameOver;
		
		Invoke("SelfDestruct",1);
	}
	
	void SelfDestruct()
	{
		Destroy(gameObject);
	}
	
	void MoveKeyboard()
	{
		if(Input.anyKey){
			rigidbody.AddForce(new Vector3(0,0.5f*speed,0));
		}
		else{
			rigidbody.AddForce(new Vector3(0,-0.5f*speed,0));
		}
		
		transform.rotation = Quaternion.LookRotation(new Vector3(-rigidbody.velocity.y,10,0),Vector3.right);
	}
}
