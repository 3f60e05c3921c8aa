using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
	[Fact]
	public void J26_SecuredValuesGiveBackWhatTheyHold()
	{
		SecuredInt count = 41;
		count++;
		Assert.Equal(42, (int)count);
		count--;
		count--;
		Assert.Equal(40, (int)count);
		SecuredFloat amount = 1.5f;
		amount++;
		Assert.Equal(2.5f, (float)amount);
		amount--;
		Assert.Equal(1.5f, (float)amount);
		Assert.Equal(0f, (float)new SecuredFloat());
	}

	static List<UIVertex> Letters(int count)
	{
		List<UIVertex> verts = new List<UIVertex>();
		for (int i = 0; i < count * 4; i++)
			verts.Add(new UIVertex());
		return verts;
	}

	[Theory]
	[InlineData(TextAnchor.UpperLeft, 0f, 1.4f)]
	[InlineData(TextAnchor.MiddleCenter, -0.7f, 0.7f)]
	[InlineData(TextAnchor.LowerRight, -1.4f, 0f)]
	public void J27_LetterSpacingSpreadsTheLettersByTheAlignment(TextAnchor alignment, float first, float second)
	{
		using (Session s = new Session())
		{
			s.StartNight();
			Text label = s.Game.nightLabel;
			label.text = "AB";
			label.alignment = alignment;
			List<UIVertex> verts = Letters(2);
			label.GetComponent<LetterSpacing>().ModifyVertices(verts);
			Assert.Equal(first, verts[0].position.x, 4);
			Assert.Equal(first, verts[3].position.x, 4);
			Assert.Equal(second, verts[4].position.x, 4);
		}
	}

	[Fact]
	public void J28_CaptureScreenKeepsTheLastCapturesInARing()
	{
		using (Session s = new Session())
		{
			s.StartNight();
			CaptureScreen capture = Camera.main.GetComponent<CaptureScreen>();
			capture.SetCaptureLimit(2);
			Texture[] shots = new Texture[3];
			for (int i = 0; i < 3; i++)
			{
				capture.SheduleCapture();
				s.Run("wait 0.01");
				shots[i] = capture.capturedScreenList[capture.capturedScreenList.Count - 1 - (i < 2 ? 0 : 1)];
			}
			Assert.Equal(2, capture.capturedScreenList.Count);
			Assert.Same(shots[2], capture.capturedScreenList[0]);
			Assert.Same(shots[1], capture.capturedScreenList[1]);
			Assert.True(shots[0] == null);
			s.Run("wait 0.01");
			Assert.Equal(2, capture.capturedScreenList.Count);
		}
	}

	[Fact]
	public void J29_TheMenuEffectsRun()
	{
		using (Session s = new Session())
		{
			s.Run("wait 1");
			LightFlicker flicker = s.Menu.wind.affectedLF[0];
			float intensity = flicker.light.intensity;
			s.Run("wait 0.5");
			Assert.NotEqual(intensity, flicker.light.intensity);
			Assert.Equal(flicker.light.intensity * 0.5f, flicker.echoLight.light.intensity, 3);
			Assert.Equal("UI", s.Menu.wind.affectedPS[0].renderer.sortingLayerName);
			Assert.IsAssignableFrom<Touchable>(s.Menu.tapText);
			s.Menu.faderLoading.SetActive(true);
			s.Run("click OnClickStartNewGame", "wait 2");
			Assert.Equal(2f, s.Menu.wind.windZones[1].GetComponent<WindZone>().windMain);
			Assert.Matches("tipText: TIP: [A-Z]", s.Screen());
		}
	}

	[Fact]
	public void J29_TheGameEffectsRun()
	{
		using (Session s = new Session())
		{
			s.StartShortNight(20);
			s.Run("click OnClickButtonDigRoom", "wait 2", "hold Block0", "wait 0.7");
			Assert.True(s.Exists("breakableHitEffect(Clone)"));
			s.Run("up", "wait 1.1");
			Assert.False(s.Exists("breakableHitEffect(Clone)"));
			for (int i = 1; i < 6; i++)
				s.Run("hold Block" + i, "wait 1.5");
			s.Run("up", "wait 1");
			// a second blink, of another property, started after the bomb's
			MaterialBlink glow = new GameObject("glow").AddComponent<MaterialBlink>();
			glow.renderers = new MeshRenderer[] { glow.gameObject.AddComponent<MeshRenderer>() };
			glow.shaderProperty = "_Glow";
			glow.curve = s.Game.bombController.bomb.GetComponent<MaterialBlink>().curve;
			s.Run("wait 0.1");
			MeshRenderer bombLight = s.Game.bombController.bomb.GetComponentInChildren<MeshRenderer>();
			Color blink = bombLight.material.GetColor("_Emission");
			s.Run("wait 0.3");
			Assert.NotEqual(blink.r, bombLight.material.GetColor("_Emission").r);
			Image warning = s.Game.digRedWarning[0];
			Vector3 scale = warning.transform.localScale;
			s.Run("click OnClickButtonTunnelsRoom");
			for (int i = 0; i < 300 && !s.Game.IsEnd; i++)
				s.Run("wait 0.1");
			Assert.True(s.Game.bombController.explosionLight.myLightImage.enabled);
			s.Run("wait 1");
			Assert.True(warning.enabled);
			Assert.NotEqual(scale, warning.transform.localScale);
			s.Run("wait 3");
			Assert.False(s.Game.bombController.explosionLight.myLightImage.enabled);
		}
	}

	[Fact]
	public void J30_ThereAreNoNotificationsOnThisPlatform()
	{
		using (Session s = new Session())
		{
			s.Run("wait 1");
			int logged = s.Log.Length;
			Notifications.ClearLocalNotifications();
			Notifications.ScheduleLocalNotificationIOS(60f, "The monster waits.");
			Notifications.ScheduleLocalNotificationAndroid(1, 60L, "Five Nights Story", "The monster waits.", new Color32());
			Assert.Equal(logged, s.Log.Length);
			Assert.Empty(EngineHost.exceptions);
		}
	}
}
