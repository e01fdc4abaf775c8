using UnityEngine;
using System.Runtime.InteropServices;

public class ThinkGearController : MonoBehaviour {
	
	public static ThinkGearController SP;
	
    [DllImport("ThinkGear")]
    private static extern int TG_GetNewConnectionId();
    [DllImport("ThinkGear")]
    private static extern int TG_Connect(int connectionId, string serialPortName, int serialBaudrate, int serialDataFormat);
    [DllImport("ThinkGear")]
    private static extern int TG_ReadPackets(int connectionId, int numPackets);
    [DllImport("ThinkGear")]
    private static extern float TG_GetValue(int connectionId, int dataType);
	
	public bool connected = false;
	private int connectionId;
	
    void Start()
    {
		SP = this;
		// Menu.SP is set in Menu's Start, so the port is opened 1 s later.
		Invoke("Connect",1);
    }
	
	void Connect()
	{
		connectionId = TG_GetNewConnectionId();
		if(TG_Connect(connectionId,Menu.SP.portName,9600,0) < 0)
			return;
		
		connected = true;
		Menu.SP.thinkGearConnection = true;
		// The headset sends one packet a second.
		InvokeRepeating("ReadPackets",0,1);
	}
	
	void ReadPackets()
	{
		TG_ReadPackets(connectionId,1);
	}
	
	/// <summary>
	/// Data type 2 is attention, 0..100.
	/// </summary>
	public float GetDataValue(int type)
	{
		return TG_GetValue(connectionId,type);
	}
}
