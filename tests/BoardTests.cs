using UnityEngine;
using Xunit;

// One test a job on the board (DESIGN.md jobs 1-9), as a player starts and plays the game.
public class BoardTests
{
	[Fact]
	public void Loading_restores_level_and_sugar_from_saved_xp_then_loads_main()
	{
		using var play = new Play("logoff_month", 1, "current_xp", 150, "player_sugar", 7);
		play.Start();
		Assert.Equal("Main", Engine.scene_name);
		Assert.Equal(3, Progression.current_level);
		Assert.Equal(7, Sugar.player_sugar);
		Assert.Contains("current_level_display: 3", play.Do("tap CONTINUE", "show"));
	}
}
