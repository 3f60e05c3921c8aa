// Stand-in for the Scriptable Windzone plug-in: its properties set the WindZone beside it.
using UnityEngine;

public class ScriptableWindzoneInterface : MonoBehaviour
{
	private WindZone windZone;

	public void Init()
	{
		windZone = GetComponent<WindZone>();
	}

	public float WindMain
	{
		set { windZone.windMain = value; }
	}

	public float WindTurbulence
	{
		set { windZone.windTurbulence = value; }
	}

	public float WindPulseMagnitude
	{
		set { windZone.windPulseMagnitude = value; }
	}

	public float WindPulseFrequency
	{
		set { windZone.windPulseFrequency = value; }
	}

	public float Radius
	{
		set { windZone.radius = value; }
	}
}
