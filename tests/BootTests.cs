/*
 * Checks start-up: Logo gives way to MAINMENU between 0.9 and 1.1 s, and Initialize sets frame
 * rate 50 and sleep timeout -1, then loads MAINMENU after one frame.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void LogoShowsForOneSecondThenTheMainMenuLoads()
	{
		Load( "Logo" );
		Engine.Run( 0.9f );
		Assert.Equal( "Logo", Engine.CurrentScene );
		Engine.Run( 0.2f );
		Assert.Equal( "MAINMENU", Engine.CurrentScene );
	}

	[Fact]
	public void InitializeSetsFrameRateAndSleepThenLoadsTheMainMenu()
	{
		Load( "Initialize" );
		Assert.Equal( 50, Application.targetFrameRate );
		Assert.Equal( -1, Screen.sleepTimeout );
		Engine.Step();
		Assert.Equal( "MAINMENU", Engine.CurrentScene );
	}
}
