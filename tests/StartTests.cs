/*
 * Plays start-up flows through a Host and checks both screen text and the saved profile.
 * Engine.Reset followed by Start acts as a relaunch, so the later half of a test proves what
 * earlier taps persisted: the typed ID, options and attendance progress.
 */
using UnityEngine;
using Xunit;

public class StartTests : Play
{
	[Fact]
	public void LogoTitleLoadingMenuMakeAProfileThatASecondStartFinds()
	{
		Host host = new Host();
		// Seven seconds in, the logo scene shows, and two more seconds reach the title.
		host.Wait(7f);
		Assert.Equal("Logo", host.Scene);
		host.Wait(2f);
		Assert.Equal("Title", host.Scene);
		host.Tap("touchToStart");
		host.Wait(4f);
		Assert.Equal("Menu", host.Scene);
		string screen = host.Screen();
		Assert.Contains("lbGold: 5,000", screen);
		Assert.Contains("lbCash: 100", screen);
		Assert.Contains("lbFatiqueNum: 5", screen);
		host.Type("inputID", "rex");
		host.Tap("confirmBtn");
		host.Wait(1f);

		// Relaunching from a reset engine means the ID can only come from saved data.
		Engine.Reset();
		host = Start();
		Assert.Equal("rex", DataManager.Instance.myData.userID);
	}

	[Fact]
	public void FirstRunAsksForAnIdAgainWhenEmptyThenStartsTheTutorial()
	{
		Host host = Start();
		Assert.Contains("msglb: " + DataManager.Instance.GetTextData(11), host.Screen());
		// Confirming with no ID typed keeps the input field on screen.
		host.Tap("confirmBtn");
		Assert.Contains("inputID", host.Screen());
		host.Type("inputID", "rex");
		host.Tap("confirmBtn");
		host.Wait(1f);
		Assert.Equal("rex", Saved.userID);
		Assert.Contains("TutoPanel/tuto0/text: " + DataManager.Instance.GetTextData(118), host.Screen());
	}

	[Fact]
	public void AttendanceGrantsTheDaysRewardAndSavesIt()
	{
		NewPlayer();
		// Setting tutoCnt to secondTuto and saving is the state under which the relaunch is
		// expected to show the attendance popup.
		DataManager.Instance.myData.tutoCnt = DataManager.Instance.secondTuto;
		DataManager.Instance.DataSave();
		Engine.Reset();
		Host host = Start();
		host.Wait(3f);
		Assert.Contains("AttendPopup(Clone)", host.Screen());
		host.Tap("AttendPopup(Clone)/popupObj/confirmBtn");
		host.Tap("RewardPopup(Clone)/popupObj/confirmBtn");
		host.Wait(1f);
		AttendData.Attribute day = DataManager.Instance.attendDate.list[0];
		Assert.Equal(2, day.reward);
		MyData saved = Saved;
		// Day one's reward type 2 adds ea to the starting 5000 gold, and attendIdx moves to 1.
		Assert.Equal(5000 + day.ea, saved.gold);
		Assert.Equal(1, saved.attendIdx);
	}

	[Fact]
	public void OptionsAreKeptAcrossAStartAndTheBackKeyQuits()
	{
		Host host = NewPlayer();
		host.Tap("optionBtn");
		host.Tap("soundChk");
		host.Tap("virationChk");
		host.Tap("confirmBtn");
		Assert.False(SystemManager.Instance.IsSound);
		Assert.False(SystemManager.Instance.IsVibrate);
		host.Key(KeyCode.Escape);
		host.Tap("okBtn");
		host.Wait(1f);
		Assert.True(host.Quit);

		Engine.Reset();
		host = Start();
		Assert.False(SystemManager.Instance.IsSound);
		Assert.False(SystemManager.Instance.IsVibrate);
		// With sound off, the listener volume is zero after the relaunch.
		Assert.Equal(0f, AudioListener.volume);
	}
}
