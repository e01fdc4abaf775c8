/*
 * Drives a Wiimote through the native UniWii plugin: Start launches the plugin and one second
 * later CheckConnection counts devices. If one is found, updateData polls the first remote every
 * 0.1 s for pitch and, outside Wii-move mode, for the A, Up and Down buttons and the IR pointer.
 * FixedUpdate turns the pointer into a smoothed cursor in Menu.SP.Wii_Screenpos, and the
 * wiiButton_ methods return the last polled states.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class UniWiiCheck : MonoBehaviour {
	
	public static UniWiiCheck SP;
	
    [DllImport("UniWii")]
    private static extern void wiimote_start();
    [DllImport("UniWii")]
    private static extern void wiimote_stop();
    [DllImport("UniWii")]
    private static extern int wiimote_count();
    [DllImport("UniWii")]
    private static extern float wiimote_getIrX(int which);
    [DllImport("UniWii")]
    private static extern float wiimote_getIrY(int which);
    [DllImport("UniWii")]
    private static extern float wiimote_getPitch(int which);
    [DllImport("UniWii")]
    private static extern bool wiimote_getButtonA(int which);
    [DllImport("UniWii")]
    private static extern bool wiimote_getButtonUp(int which);
    [DllImport("UniWii")]
    private static extern bool wiimote_getButtonDown(int which);
	
	private string display;
	private int wiimoteCount;
	private bool connected;
	private bool pressedA;
	private bool pressedUp;
	private bool pressedDown;
    public float pitch;

	float updateRate = 0.1f;
	float moveSpeed = 10;
	float ir_x = -100;
	float ir_y = -100;
	
    void FixedUpdate()
    {
        // ir_x and ir_y stay at -100 until updateData first reads the pointer, so the cursor does
        // not move before then.
        if (connected && ir_x != -100 && ir_y != -100)
        {
            // Maps IR coordinates from -1..1 to pixels, flipping y; on an 800x600 screen ir_x 0
            // gives 400 and ir_y 1 gives 0.
            float newX = ((ir_x + 1) / 2) * Screen.width;
            float newY = Screen.height - (((ir_y + 1) / 2) * Screen.height);
			
			// Moves a fraction deltaTime*10 of the remaining distance per step; with a 0.02 s step
			// that is 20%.
			Menu.SP.Wii_Screenpos.x = Mathf.Lerp(Menu.SP.Wii_Screenpos.x,newX,Time.deltaTime*moveSpeed);
			Menu.SP.Wii_Screenpos.y = Mathf.Lerp(Menu.SP.Wii_Screenpos.y,newY,Time.deltaTime*moveSpeed);
		}
	}
	
	public bool wiiButton_A()
	{
		return pressedA;
	}
	
	public bool wiiButton_Up()
	{
		return pressedUp;
	}
	
	public bool wiiButton_Down()
	{
		return pressedDown;
	}
	
    void Start()
    {
		SP = this; 
        Debug.Log("Starting WiiMote");
        wiimote_start();
		Invoke("CheckConnection",1);

    }
	
	void updateData()
	{
            pitch = wiimote_getPitch(0);
			
			// In Wii-move mode the buttons and pointer keep their last values; only pitch is
			// refreshed.
			if(!Menu.SP.WiiMove)
			{

			pressedA = wiimote_getButtonA(0);
			pressedUp = wiimote_getButtonUp(0);
			pressedDown = wiimote_getButtonDown(0);
			ir_x = wiimote_getIrX(0);
            ir_y = wiimote_getIrY(0);
			}
	}

	/// <summary>
	/// Runs only once; if no remote is found, polling never starts.
	/// </summary>
	void CheckConnection()
	{
        wiimoteCount = wiimote_count();
        Debug.Log("Checking WiiMote connection");
        if (wiimoteCount > 0)
        {
            InvokeRepeating("updateData", 0, updateRate);
            Debug.Log("Connected WiiMote");
            connected = true;
			Menu.SP.wiiMoteConnection = true;
        }
    }
	
    void OnApplicationQuit()
    {
        wiimote_stop();
    }
		
}
