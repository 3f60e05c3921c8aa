// Stand-in for the Scriptable Windzone plug-in: its properties read and write the WindZone beside it.
using UnityEngine;

public class ScriptableWindzoneInterface : MonoBehaviour
{
	private WindZone windZone;

	public void Init()
	{
		windZone = GetComponent<WindZone>();
	}

	// With no WindZone beside it, reads give 0 and writes are dropped.
	private WindZone Zone
	{
		get
		{
			if (windZone == null)
			{
				windZone = GetComponent<WindZone>();
			}
			return windZone;
		}
	}

	public float WindMain
	{
		get
		{
			WindZone zone = Zone;
			return zone == null ? 0f : zone.windMain;
		}
		set
		{
			WindZone zone = Zone;
			if (zone != null)
			{
				zone.windMain = value;
			}
		}
	}

	public float WindTurbulence
	{
		get
		{
			WindZone zone = Zone;
			return zone == null ? 0f : zone.windTurbulence;
		}
		set
		{
			WindZone zone = Zone;
			if (zone != null)
			{
				zone.windTurbulence = value;
			}
		}
	}

	public float WindPulseMagnitude
	{
		get
		{
			WindZone zone = Zone;
			return zone == null ? 0f : zone.windPulseMagnitude;
		}
		set
		{
			WindZone zone = Zone;
			if (zone != null)
			{
				zone.windPulseMagnitude = value;
			}
		}
	}

	public float WindPulseFrequency
	{
		get
		{
			WindZone zone = Zone;
			return zone == null ? 0f : zone.windPulseFrequency;
		}
		set
		{
			WindZone zone = Zone;
			if (zone != null)
			{
				zone.windPulseFrequency = value;
			}
		}
	}

	public float Radius
	{
		get
		{
			WindZone zone = Zone;
			return zone == null ? 0f : zone.radius;
		}
		set
		{
			WindZone zone = Zone;
			if (zone != null)
			{
				zone.radius = value;
			}
		}
	}
}
