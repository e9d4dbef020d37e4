// Stand-in for the Time of Day package's sky: only the hour (advancing while time runs), weather and clouds; nothing is drawn.
using System;
using UnityEngine;

public enum TOD_WeatherType { Clear, Storm }
public enum TOD_CloudType { Few, Scattered, Overcast }

public class TOD_Sky : MonoBehaviour
{
	// The active sky in the scene; nothing static survives a scene reset.
	public static TOD_Sky Instance { get { return FindObjectOfType<TOD_Sky>(); } }

	public TOD_CycleParameters Cycle = new TOD_CycleParameters();
	public TOD_Components Components = new TOD_Components();

	void Update()
	{
		if (!Components.Time.ProgressTime) return;
		// A full day of 24 hours passes in DayLengthInMinutes minutes.
		Cycle.Hour = (Cycle.Hour + Time.deltaTime * 24f / (Components.Time.DayLengthInMinutes * 60f)) % 24f;
	}
}

[Serializable]
public class TOD_CycleParameters { public float Hour = 12f; }

[Serializable]
public class TOD_Components
{
	public TOD_TimeParameters Time = new TOD_TimeParameters();
	public TOD_WeatherParameters Weather = new TOD_WeatherParameters();
}

[Serializable]
public class TOD_TimeParameters
{
	public bool ProgressTime;
	public float DayLengthInMinutes = 24f; // 24 minutes a day: an hour a minute
}

[Serializable]
public class TOD_WeatherParameters
{
	public TOD_WeatherType Weather = TOD_WeatherType.Clear;
	public TOD_CloudType Clouds = TOD_CloudType.Few;
}
