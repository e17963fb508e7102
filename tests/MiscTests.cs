/*
 * Tests four scene scripts: the birthday picker with DateControl, Delay hiding an object when it
 * is enabled, ParticleRePlay restarting child particle systems, and ScaleEffectParticle scaling
 * particle and light values. Each test sets up a scene through Scene and advances time with Host
 * frames.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiscTests
{
	private const string Picker = "Canvas/BirthdayPanel/AgeChoice";

	/// <summary>
	/// Sets the picked date in DateControl's static fields, then invokes the picker button's
	/// onClick, whose listeners run at once.
	/// </summary>
	private static void Pick(int year, int month, int day)
	{
		DateControl.year = year;
		DateControl.month = month;
		DateControl.day = day;
		Scene.Find<Button>(Picker + "/AgeChoice_btn").onClick.Invoke();
	}

	[Fact]
	public void PastBirthdayClosesPickerAndReadsBack()
	{
		Scene.LoadMain();
		AgeChoice picker = Scene.Find<AgeChoice>(Picker);
		Pick(2015, 6, 1);
		Assert.False(picker.gameObject.activeSelf);
		// Month and day appear without leading zeros.
		Assert.Equal("2015-6-1", Scene.Find<Text>("Canvas/BirthdayPanel/Birthday/BirthdayInputField/Placeholder").text);

		picker.placeholder.text = "2012-11-23";
		// GitURLDate takes the placeholder text back into DateControl.
		picker.GitURLDate();
		Assert.Equal("2012-11-23", DateControl.GetDateInfo());
	}

	[Fact]
	public void LaterMonthOrDayThisYearKeepsPickerOpen()
	{
		Scene.LoadMain();
		DateTime today = DateTime.Today;
		Pick(today.Year, today.Month + 1, 1);
		// Both dates lie after today, so each is rejected and logs the message once.
		Pick(today.Year, today.Month, today.Day + 1);
		Assert.True(GameObject.Find(Picker).activeSelf);
		Assert.Equal(2, Scene.Log.Count(l => l == "请输入正确的年龄"));
	}

	[Fact]
	public void DelayHidesThenShowsAfterDelayTime()
	{
		Scene.Start();
		GameObject later = new GameObject("Later");
		later.AddComponent<Delay>();
		GameObject atStart = new GameObject("AtStart");
		// delayOnStart hides its object at start; without it, the first frame leaves the object
		// shown.
		atStart.AddComponent<Delay>().delayOnStart = true;
		Host.Frame();
		Assert.True(later.activeSelf);
		Assert.False(atStart.activeSelf);
		// Enabling the object again hides it at once, and it shows 30 frames later.
		later.SetActive(false);
		later.SetActive(true);
		Assert.False(later.activeSelf);
		Host.Frames(29);
		Assert.False(later.activeSelf || atStart.activeSelf);
		Host.Frame();
		Assert.True(later.activeSelf && atStart.activeSelf);

		// shown and hidden again by other code before the delay ends: the next enable waits again
		later.SetActive(false);
		later.SetActive(true);
		later.SetActive(true);
		later.SetActive(false);
		later.SetActive(true);
		// Only the last enable counts, so the wait starts over from there.
		Assert.False(later.activeSelf);
		Host.Frames(30);
		Assert.True(later.activeSelf);
	}

	[Fact]
	public void ParticleRePlayRestartsChildrenEveryRpTime()
	{
		Scene.Start();
		GameObject effect = new GameObject("Effect");
		ParticleSystem[] ps = new ParticleSystem[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject child = new GameObject("Child");
			child.transform.SetParent(effect.transform, false);
			ps[i] = child.AddComponent<ParticleSystem>();
			ps[i].Play();
		}
		ParticleRePlay replay = effect.AddComponent<ParticleRePlay>();
		// The private rpTime is set to 1 by reflection.
		typeof(ParticleRePlay).GetField("rpTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(replay, 1f);
		Host.Frames(30);
		Assert.All(ps, p => Assert.True(p.time > 0.9f));
		Host.Frames(15);
		// After 45 frames each system is playing again with a small time, so it was restarted; the
		// same holds 30 frames later.
		Assert.All(ps, p => Assert.True(p.isPlaying && p.time < 0.6f));
		Host.Frames(30);
		Assert.All(ps, p => Assert.True(p.isPlaying && p.time < 0.6f));
	}

	private static float[] Values(ParticleSystem ps, Light light)
	{
		var v = ps.velocityOverLifetime;
		var f = ps.forceOverLifetime;
		var l = ps.limitVelocityOverLifetime.limit;
		// Seventeen values in a fixed order, from start size to the child light's range.
		return new float[] { ps.startSize, ps.startSpeed, ps.shape.radius, ps.shape.box.x, ps.shape.box.y, ps.shape.box.z,
			v.x.constantMin, v.x.constantMax, v.y.constantMax, v.z.constantMax, l.constantMin, l.constantMax,
			f.x.constantMin, f.x.constantMax, f.y.constantMax, f.z.constantMax, light.range };
	}

	[Fact]
	public void ScaleEffectParticleScalesFromStartValues()
	{
		Scene.Start();
		GameObject effect = new GameObject("Effect");
		GameObject child = new GameObject("Spark");
		child.transform.SetParent(effect.transform, false);
		ParticleSystem ps = child.AddComponent<ParticleSystem>();
		var shape = ps.shape;
		shape.box = new Vector3(1, 2, 3);
		var v = ps.velocityOverLifetime;
		v.enabled = true;
		v.x = new ParticleSystem.MinMaxCurve(1, 2);
		v.y = v.z = 3;
		var l = ps.limitVelocityOverLifetime;
		l.enabled = true;
		l.limit = new ParticleSystem.MinMaxCurve(4, 5);
		var f = ps.forceOverLifetime;
		f.enabled = true;
		f.x = new ParticleSystem.MinMaxCurve(6, 7);
		f.y = f.z = 8;
		Light light = new GameObject("Glow").AddComponent<Light>();
		light.transform.SetParent(child.transform, false);
		float[] start = Values(ps, light);

		ScaleEffectParticle scaler = effect.AddComponent<ScaleEffectParticle>();
		scaler.fScale = 2;
		Host.Frame();
		scaler.fScale = 3;
		Host.Frame();
		// Two frames with fScale 2 and then 3 give three times the start values, not six, so
		// scaling works from the values stored before it.
		Assert.Equal(start.Select(x => x * 3), Values(ps, light));
	}
}
