/*
 * Keeps a static rolling log of recent messages, fed from anywhere through Add and echoed to the
 * console. Each GUI pass draws the log in red along with a frames-per-second figure averaged over
 * about one second, which Update refreshes.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnScreenLog : MonoBehaviour
{
    static int msgCount = 0;
    static List<string> log = new List<string>();
    static int maxLines = 16;
	static int fontSize = 24;

	private float timeFps;
	private List<int> fpsAvarageList;
	private int fpsAvarage;

    
	void Start ()
	{
		timeFps = 0f;
		fpsAvarageList = new List<int>();
	}

	void Update ()
	{
		UpdateFPSAvarage();
    }

    void OnGUI ()
    {
        GUIStyle myStyle = (GUI.skin.GetStyle("Label"));
        myStyle.fontSize = fontSize;
        myStyle.normal.textColor = Color.red;
        myStyle.alignment = TextAnchor.UpperLeft;
        myStyle.wordWrap = false;
        
        float ypos = 0f;
        
        string fullLog = string.Empty;     
        foreach (string message in log)
        {
            fullLog = fullLog + " " + message;
            fullLog += "\n";
            ypos += myStyle.lineHeight;
        }
        ypos += 6f;
        
        GUI.Label(new Rect(Screen.width *0.1f, Screen.height*0.1f, Screen.width - 1, ypos), fullLog, myStyle);

		ypos =  myStyle.lineHeight + 4;

		GUI.Label(new Rect(Screen.width - 300, Screen.height - 100, Screen.width - 1, ypos), "FPS Avarage: " + fpsAvarage);
    }
    
    public static
    void Add (string msg)
    {
        // Line breaks become spaces so each message fills exactly one line of the drawn log.
        string newString = msg.Replace("\r", " ");
        newString = newString.Replace("\n", " ");
        
        System.Console.WriteLine("[APP] " + newString);
        log.Add(newString);
        
        msgCount++;
        
        // msgCount only grows, so once more than maxLines messages have arrived each new one drops
        // the oldest, keeping 16 lines.
        if (msgCount > maxLines)
        {
            log.RemoveAt(0);
        }
    }

	private void UpdateFPSAvarage()
	{
		timeFps += Time.deltaTime;
		// Per-frame FPS samples build up until a second of frame time has passed; then their
		// integer mean replaces fpsAvarage, and the frame that crosses the second adds no sample.
		if (timeFps < 1f)
		{
			fpsAvarageList.Add((int)(1d / Time.deltaTime));
		}
		else
		{
			timeFps = 0f;
			int sum = 0;
			foreach (int fps in fpsAvarageList)
			{
				sum += fps;
			}
			if (fpsAvarageList.Count > 0)
			{
				fpsAvarage = sum / fpsAvarageList.Count;
			}
			fpsAvarageList.Clear();
		}
	}
}
