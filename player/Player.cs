using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// The host's part: loads level 0, runs the game frame by frame and turns a user's typed commands into its input.
public class Player
{
	readonly TextWriter output;
	HoldButton pressed;

	public Player(TextWriter output)
	{
		this.output = output;
	}

	public bool Quit { get; private set; }

	public void Start()
	{
		Levels.Register();
		EngineHost.LoadLevel(0);
	}

	// Runs one command; false once the game has quit.
	public bool Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || Quit)
			return !Quit;
		string name = words.Length > 1 ? words[1].Trim() : null;
		switch (words[0])
		{
		case "wait":
			Wait(float.Parse(name, CultureInfo.InvariantCulture));
			break;
		case "click":
			Button button = Find<Button>(name);
			if (button != null)
				button.onClick.Invoke();
			Frames(1);
			break;
		case "press":
			pressed = Find<HoldButton>(name);
			if (pressed != null)
				pressed.onPress.Invoke();
			Frames(1);
			break;
		case "release":
			// the pointer's up goes to the button that took its down, as in Unity
			if (pressed != null)
				pressed.onRelease.Invoke();
			pressed = null;
			Frames(1);
			break;
		case "tap":
			EngineHost.SetMouse(true, PointOf(name));
			Frames(1);
			EngineHost.SetMouse(false, Input.mousePosition);
			Frames(1);
			break;
		case "hold":
			EngineHost.SetMouse(true, PointOf(name));
			Frames(1);
			break;
		case "up":
			EngineHost.SetMouse(false, Input.mousePosition);
			Frames(1);
			break;
		case "key":
			EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), name));
			Frames(1);
			break;
		case "toggle":
			Toggle toggle = Find<Toggle>(name);
			if (toggle != null)
				toggle.isOn = !toggle.isOn;
			Frames(1);
			break;
		case "screen":
			PrintScreen();
			break;
		case "pause":
		case "resume":
			EngineHost.SendApplicationPause(words[0] == "pause");
			break;
		case "quit":
			EngineHost.SendApplicationQuit();
			Quit = true;
			break;
		default:
			output.WriteLine("unknown command: " + line);
			break;
		}
		return !Quit;
	}

	public void Wait(float seconds)
	{
		Frames(Mathf.CeilToInt(seconds * Application.targetFrameRate - 0.001f));
	}

	void Frames(int count)
	{
		for (int i = 0; i < count && !Quit; i++)
		{
			EngineHost.Frame();
			if (EngineHost.quitRequested)
			{
				EngineHost.SendApplicationQuit();
				Quit = true;
			}
		}
	}

	// The first object of that name that the user can reach: active, enabled, and not in a group that is not interactable.
	static T Find<T>(string name) where T : Behaviour
	{
		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(T)))
		{
			T found = (T)obj;
			if (found.name == name && found.enabled && Reachable(found.transform))
				return found;
		}
		return null;
	}

	static bool Reachable(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			if (group != null && !group.interactable)
				return false;
		}
		return true;
	}

	// The screen point of the collider of that name (a tunnel, a block, the vent's start button), or the middle of the screen.
	static Vector3 PointOf(string name)
	{
		if (name == null)
			return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(Collider)))
		{
			Collider collider = (Collider)obj;
			if (collider.name == name)
				return Camera.main.WorldToScreenPoint(collider.bounds.center);
		}
		return new Vector3(-1f, -1f, 0f);
	}

	void PrintScreen()
	{
		output.WriteLine("level " + EngineHost.loadedLevel);
		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(Graphic)))
		{
			Graphic graphic = (Graphic)obj;
			if (!graphic.enabled || graphic.drawnAlpha <= 0f || graphic.color.a <= 0f || !Visible(graphic.transform))
				continue;
			Text text = graphic as Text;
			if (text == null)
				output.WriteLine(graphic.name);
			else if (text.text.Length > 0)
				output.WriteLine(text.name + ": " + text.text);
		}
		Camera camera = Camera.main;
		if (camera == null)
			return;
		// what the camera sees: each object in front of it and inside its view that is drawn or gives light
		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			Transform t = (Transform)obj;
			Vector3 point = camera.WorldToScreenPoint(t.position);
			if (point.z <= 0f || point.x < 0f || point.x > Screen.width || point.y < 0f || point.y > Screen.height)
				continue;
			Light light = t.GetComponent<Light>();
			Renderer renderer = t.GetComponent<Renderer>();
			ParticleSystem particles = t.GetComponent<ParticleSystem>();
			if (light != null && light.enabled && light.intensity > 0f)
				output.WriteLine(PathOf(t) + " " + light.intensity.ToString("0.00", CultureInfo.InvariantCulture));
			else if (particles != null ? particles.isPlaying : renderer != null && renderer.enabled)
				output.WriteLine(PathOf(t) + (renderer != null ? ValuesOf(renderer.instance) : ""));
		}
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// The values that the scripts set on a renderer's own material, a colour by its alpha.
	static string ValuesOf(Material material)
	{
		string values = "";
		if (material == null)
			return values;
		foreach (KeyValuePair<int, Vector4> pair in material.properties)
		{
			string property = Shader.NameOf(pair.Key);
			values += " " + property + " " + (property == "_Color" ? pair.Value.w : pair.Value.x).ToString("0.##", CultureInfo.InvariantCulture);
		}
		return values;
	}

	static bool Visible(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			if (group != null && group.alpha <= 0f)
				return false;
		}
		return true;
	}
}
