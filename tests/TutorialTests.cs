using System;
using UnityEngine;
using Xunit;

public class TutorialTests : Play
{
	/// <summary>The menu tutorial's step on the screen, or -1.</summary>
	static int Shown()
	{
		return Array.FindIndex(GameObject.FindGameObjectWithTag("Tutorial").GetComponent<TutoPanel>().tuto, t => t.activeSelf);
	}

	[Fact]
	public void TheFirstStepsGoOnByTapsAndByWhatTheyAskAndTheCountIsSaved()
	{
		Host host = NewPlayer();
		Assert.Equal(0, Shown());
		host.Tap("tuto0/next");      // too soon: a step's button waits 3 s
		host.Wait(0.5f);
		Assert.Equal(0, Shown());
		host.Wait(3.1f);
		host.Tap("tuto0/next");
		host.Wait(0.5f);
		Assert.Equal(1, Shown());
		host.Tap("playerInfo0");     // the team slot opens my cards
		host.Wait(0.5f);
		Assert.Equal(2, Shown());
		host.Tap("CharInfo(Clone)"); // the card goes into the team; the main screen saves 3
		host.Wait(0.5f);
		Assert.Equal(3, Shown());
		host.Tap("singleStartBtn");
		host.Wait(1f);
		Assert.Equal(4, Shown());
		host.Wait(3.1f);
		host.Tap("tuto4/next");
		host.Wait(0.5f);
		Assert.Equal(5, Shown());
		host.Tap("stage0");
		Assert.Equal(6, Shown());
		host.Tap("gameStartBtn");    // to the items
		host.Wait(1f);
		Assert.Equal(7, Shown());
		Assert.Equal(3, Saved.tutoCnt);

		Engine.Reset();
		host = Start();
		Assert.Equal(3, Shown());
		Assert.Equal(3, TutorialManager.Instance.TutoCount);
	}
}
