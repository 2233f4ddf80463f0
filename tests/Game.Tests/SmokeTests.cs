using UnityEngine;
using Xunit;

public class SmokeTests
{
	[Fact]
	public void IntroSkipHandsOverMovement()
	{
		GameScene t_scene = Play.SkipIntro();
		Assert.Equal(FPlayerMovement.State.NORMAL, t_scene.player.GetComponent<FPlayerMovement>().actual_state);
	}
}
