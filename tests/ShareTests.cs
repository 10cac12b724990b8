using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The share panel. On the 1024 x 768 screen the tab is at 512 743 while hidden; open, the
/// Twitter, Facebook and mail icons are at 288, 512 and 736, 733.
/// </summary>
public class ShareTests : Play {

	// What the share sheet prints while the action runs.
	static string Posts(Action action) {
		StringWriter output = new StringWriter();
		TextWriter was = Console.Out;
		Console.SetOut(output);
		try {
			action();
		}
		finally {
			Console.SetOut(was);
		}
		return output.ToString();
	}

	// The top of the panel's group: -71 hidden, 0 open.
	static float Top() {
		ShareGui share = (ShareGui)UnityEngine.Object.FindObjectsOfType(typeof(ShareGui))[0];
		return ((Rect)typeof(ShareGui).GetField("shareGroup", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(share)).y;
	}

	[Fact]
	public void TabOpensAndPausesTapOutsideClosesAndAnIconPostsTheScaledCapture() {
		Build();
		Enter();
		Tap(512, 743);
		Run(0.3f);
		Assert.True(ShareGui.shareGuiActive);
		Assert.True(ShareGui.pausePlayer);
		Tap(512, 400);
		Assert.False(ShareGui.shareGuiActive);
		Assert.False(ShareGui.pausePlayer);
		// Once it has slid back up the tab is at the top again.
		Run(0.5f);
		Tap(512, 743);
		Run(0.3f);
		string posted = Posts(() => { Tap(288, 733); Run(0.1f); });
		// The 1024 x 768 capture scaled to 843 wide keeps its 3 : 4.
		Assert.StartsWith("Twitter: ", posted);
		Assert.EndsWith(" http://share.example 843x632", posted.Trim());
		Assert.False(ShareGui.shareGuiActive);
		Assert.Equal(-71, Top());
		Assert.False(ShareGui.pausePlayer);
	}

	[Fact]
	public void PanelSlidesTenPixelsAFrameAndStopsAtOpenAndHidden() {
		Build();
		// The first pass draws it open once, then hides it.
		Engine.Frame();
		Assert.False(ShareGui.shareGuiActive);
		Assert.Equal(-71, Top());
		Enter();
		// The frame after the release slides it 300 × 1/30 down.
		Tap(512, 743);
		Assert.Equal(-61, Top(), 3);
		Run(0.5f);
		Assert.Equal(0, Top());
		// Tapped outside, it closes on the press and slides up from the next frame.
		Tap(512, 400);
		Assert.Equal(-20, Top(), 3);
		Run(0.5f);
		Assert.Equal(-71, Top());
	}

	[Fact]
	public void EachIconPostsToItsServiceOnThePhoneOnly() {
		Build();
		Enter();
		Tap(512, 743);
		Run(0.3f);
		Assert.StartsWith("Facebook: ", Posts(() => Tap(512, 733)));
		Tap(512, 743);
		Run(0.3f);
		Assert.StartsWith("Mail: ", Posts(() => Tap(736, 733)));
		// The desktop player captures but posts nothing.
		Build(true);
		Enter();
		Tap(512, 743);
		Run(0.3f);
		Assert.True(ShareGui.shareGuiActive);
		Assert.Equal("", Posts(() => { Tap(288, 733); Run(0.1f); }));
		Assert.False(ShareGui.shareGuiActive);
	}
}
