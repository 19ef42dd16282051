/*
 * Builds small scenes for the level scripts, steps them frame by frame through Engine, and checks
 * counters, spawned groups, time scale and the requested level. PrefabTest adds inactive prefab
 * objects and a count by name on top of SceneTest's reset before each test. LevelTests uses Walk
 * to move a tagged box through a trigger, and uses WinPanel with Touch to press the win panel's
 * buttons. Each test sets its statics and PlayerPrefs before the frame whose result it checks.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Scenes with prefabs, shared with the effect tests.
public abstract class PrefabTest : SceneTest {
	// An inactive object holding new components of the given types, as a prefab is.
	protected static GameObject Prefab(string name, params Type[] parts) {
		var o = new GameObject(name);
		foreach (Type t in parts) o.AddComponent(t);
		// Engine.Components skips inactive objects. The Enemy walk test expects no lights at all
		// even though this object holds one, so only active copies are counted.
		o.SetActive(false);
		return o;
	}

	/// <summary>
	/// Matches the exact name, so copies have to be looked up under their full instantiated name.
	/// </summary>
	protected static int Count(string name) { return Engine.Components<Transform>().Count(t => t.name == name); }
}

// Level scripts (jobs 25-27).
public class LevelTests : PrefabTest {
	[Fact]
	public void CounterStartZeroesAllFiveCounters() {
		// The counters start non-zero, so a sum of 0 proves each one was reset and not just left
		// at its default.
		Counter.count1 = Counter.count2 = Counter.count3 = Counter.count4 = Counter.count5 = 3;
		new GameObject("Counter").AddComponent<Counter>();
		Engine.Frame(Frame);
		Assert.Equal(0, Counter.count1 + Counter.count2 + Counter.count3 + Counter.count4 + Counter.count5);
	}

	// A trigger box with the script, and a box of the given tag that walks in, out and in again.
	static System.Collections.Generic.List<Light> Walk(Type script, string tag) {
		var trigger = Box("Trigger", "Untagged", Vector3.zero, Vector3.one * 4, true);
		// Reflection reaches the field named group on whichever trigger script was passed. The
		// prefab holds a Light so that spawned copies can be found with
		// Engine.Components<Light>().
		script.GetField("group").SetValue(trigger.AddComponent(script), Prefab("group", typeof(Light)));
		GameObject walker = Box("Walker", tag, Vector3.right * 9, Vector3.one);
		// The walker goes to x 0 (inside the trigger, whose half-size is 2 around the origin),
		// then x 9 (clear of it), then back inside, with one frame at each position. A single
		// spawned group therefore shows that the second entry is ignored.
		foreach (float x in new[] { 0, 9, 0 }) {
			walker.transform.position = Vector3.right * x;
			Engine.Frame(Frame);
		}
		return Engine.Components<Light>();
	}

	[Theory]
	[InlineData(typeof(Trigger1), 65.36868f, -197.821f, -64.76327f)]
	[InlineData(typeof(Trigger2), 65.36868f, -197.821f, -64.76327f)]
	[InlineData(typeof(Trigger3), 69.36908f, -187.5575f, -81.89259f)]
	public void FirstPlayerEntrySpawnsTheGroupOnceAtItsPoint(Type script, float x, float y, float z) {
		// Single() fails on zero or two lights, so this checks both that exactly one group spawned
		// and where it was placed.
		Assert.Equal(new Vector3(x, y, z), Walk(script, "Player").Single().transform.position);
	}

	[Fact]
	public void TriggerEnteredByOtherThanThePlayerSpawnsNothing() {
		Assert.Empty(Walk(typeof(Trigger1), "Enemy"));
	}

	// The win panel with its sound, the replay button at the origin and quit to its right.
	static Win1 WinPanel(int sound) {
		PlayerPrefs.SetInt("ON", sound);
		var o = new GameObject("Win");
		o.AddComponent<AudioSource>();
		Win1 win = Fill(o.AddComponent<Win1>());
		// The replay button covers x 0-100 and quit covers x 200-300. Touch uses y 10, which lies
		// inside both.
		win.rePlay.pixelInset = new Rect(0, 0, 100, 50);
		win.quit.pixelInset = new Rect(200, 0, 100, 50);
		Engine.Frame(Frame);
		return win;
	}

	static void Touch(TouchPhase phase, float x) {
		Input.touches = new[] { new Touch(phase, new Vector2(x, 10)) };
		Engine.Frame(Frame);
	}

	[Fact]
	public void WinPlaysItsSoundPausesAfterASecondAndItsButtonsReloadOrQuit() {
		Win1 win = WinPanel(0);
		Assert.True(win.audio.isPlaying);
		// 48 frames of 0.02 s is 0.96 s, which is still under the one-second pause. Three more
		// frames reach 1.02 s, by which time the time scale must be 0.
		Engine.Run(48, Frame);
		Assert.Equal(1, Time.timeScale);
		Engine.Run(3, Frame);
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(GameObject.Find("LeadBoltAd").GetComponent<LeadBoltAdding>());
		// A touch that begins on replay shows its pressed texture and plays button_click. Ending
		// the touch on replay requests level 0, restores time scale 1 and resets the texture.
		Touch(TouchPhase.Began, 50);
		Assert.Same(win.rePlaySelectors[1], win.rePlay.texture);
		Assert.Same(win.button_click, win.audio.played.Last());
		Touch(TouchPhase.Ended, 50);
		Assert.Equal(0, Application.requestedLevel);
		Assert.Equal(1, Time.timeScale);
		Assert.Same(win.rePlaySelectors[0], win.rePlay.texture);
		// Time scale is set back to 0 so the quit press can show it being restored to 1 again.
		Time.timeScale = 0;
		Touch(TouchPhase.Began, 250);
		Assert.Same(win.quitSelectors[1], win.quit.texture);
		Touch(TouchPhase.Ended, 250);
		Assert.Equal("MainMenu", Application.requestedLevel);
		Assert.Equal(1, Time.timeScale);
		Assert.Same(win.quitSelectors[0], win.quit.texture);
	}

	[Fact]
	public void WinWithSoundOffIsSilentAndATouchEndingOffTheButtonsLoadsNothing() {
		Win1 win = WinPanel(1);
		Touch(TouchPhase.Began, 50);
		Assert.Same(win.rePlaySelectors[1], win.rePlay.texture);
		// The release at x 150 falls between the two buttons, so nothing loads, yet the texture
		// still returns to selector 0.
		Touch(TouchPhase.Ended, 150);
		Assert.Empty(win.audio.played);
		Assert.Null(Application.requestedLevel);
		Assert.Same(win.rePlaySelectors[0], win.rePlay.texture);
	}
}
