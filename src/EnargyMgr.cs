/*
 * Keeps an energy count that regenerates one point per REVECT_TIME seconds up to MAX_NUM,
 * persisted in PlayerPrefs. The regen start time is stored as a DateTime string, so progress
 * continues across restarts. Update advances it every frame, and the spend and add methods restart
 * the timer whenever the count drops below the cap. The object survives scene loads.
 */
using UnityEngine;
using System;

public class EnargyMgr : MonoBehaviour
{
	public static EnargyMgr self;
	public int MAX_NUM;
	public int REVECT_TIME;
	[NonSerialized]
	public int curEnargy;
	[NonSerialized]
	public int subTime;
	/// <summary>
	/// Start of the current regen window. After each gain it is advanced by whole intervals, not
	/// reset to now, so leftover seconds carry over.
	/// </summary>
	string startEnargyTime;
	/// <summary>
	/// True while regeneration is running, meaning the count is below the cap.
	/// </summary>
	bool beEnaryTime;
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	void Start()
	{
		self = this;
		getEnargyData();
	}
	void Update()
	{
		updateEnargyTime();
	}

	/// <summary>
	/// Example with REVECT_TIME 300 and 700 elapsed seconds: gain is 2, the start moves forward 600
	/// seconds, and subTime becomes 300 - (700 - 600) = 200.
	/// </summary>
	public void updateEnargyTime()
	{
		if (curEnargy >= MAX_NUM)
		{
			return;
		}
		if (!beEnaryTime)
		{
			beEnaryTime = true;
			startEnargyTime = DateTime.Now.ToString();
			saveEnargyData();
		}
		DateTime curTime = DateTime.Now;
		DateTime startTime = DateTime.Parse(startEnargyTime);
		TimeSpan ts = curTime - startTime;
		int elapsedSeconds = (int)ts.TotalSeconds;
		int gainEnargy = elapsedSeconds / REVECT_TIME;
		if (gainEnargy > 0)
		{
			curEnargy += gainEnargy;
			if (curEnargy >= MAX_NUM)
			{
				curEnargy = MAX_NUM;
				beEnaryTime = false;
			}
			else
			{
				startTime = startTime.AddSeconds(gainEnargy * REVECT_TIME);
				startEnargyTime = startTime.ToString();
			}
			saveEnargyData();
		}
		subTime = REVECT_TIME - (elapsedSeconds - REVECT_TIME * gainEnargy);
	}

	/// <summary>
	/// Formats subTime as mm:ss with zero padding, so 200 becomes "03:20".
	/// </summary>
	public string getSubTime()
	{
		int seconds = subTime % 60;
		int minutes = subTime / 60;
		string stTime = string.Empty;
		if (minutes > 9)
		{
			stTime += minutes;
		}
		else
		{
			stTime += "0" + minutes;
		}
		stTime += ":";
		if (seconds > 9)
		{
			stTime += seconds;
		}
		else
		{
			stTime += "0" + seconds;
		}
		return stTime;
	}
	/// <summary>
	/// Refuses only a negative change when energy is already at or below zero. A positive change
	/// that reaches the cap clamps to MAX_NUM and stops the timer.
	/// </summary>
	public bool updateEnargy(int num)
	{
		if (num < 0 && curEnargy <= 0)
		{
			return false;
		}
		curEnargy += num;
		if (curEnargy < MAX_NUM)
		{
			if (!beEnaryTime)
			{
				beEnaryTime = true;
				startEnargyTime = DateTime.Now.ToString();
			}
		}
		else
		{
			beEnaryTime = false;
			subTime = 0;
			if (curEnargy > MAX_NUM)
			{
				curEnargy = MAX_NUM;
			}
		}
		saveEnargyData();
		return true;
	}
	public void AddEnargy(int num)
	{
		curEnargy += num;
		if (curEnargy < MAX_NUM)
		{
			if (!beEnaryTime)
			{
				beEnaryTime = true;
				startEnargyTime = DateTime.Now.ToString();
			}
		}
		else
		{
			beEnaryTime = false;
			subTime = 0;
		}
		saveEnargyData();

	}
	public static void saveEnargyData()
	{
		PlayerPrefs.SetInt("curEnargy", self.curEnargy);
		PlayerPrefs.SetString("startEnargyTime", self.startEnargyTime);
		PlayerPrefs.SetString("beEnaryTime", self.beEnaryTime ? "1" : "0");
	}
	/// <summary>
	/// With no saved key, as on a first run, energy starts full and that state is saved at once.
	/// </summary>
	public static void getEnargyData()
	{
		if(PlayerPrefs.HasKey("curEnargy"))
		{
			self.curEnargy = PlayerPrefs.GetInt("curEnargy");
			self.startEnargyTime = PlayerPrefs.GetString("startEnargyTime");
			self.beEnaryTime = PlayerPrefs.GetString("beEnaryTime").Equals("1") ? true : false;
		}
		else
		{
			self.curEnargy = self.MAX_NUM;
			self.beEnaryTime = false;
			saveEnargyData();
		}
	}
}
