using UnityEngine;
using Xunit;

public class PlayerTests {
	
	[Fact]
	public void GetUpEndingBringsThePlayerBackToStand () {
		using (Play play = new Play()) {
			play.Run("2 O", "2");
			Player player = play.player;
			player.HitByDebris();
			Assert.Equal(Player.PlayerStates.FALL, player.playerState);
			
			play.Run("45");
			Assert.Equal(Player.PlayerStates.GETUP, player.playerState);
			
			play.Run("40");
			Assert.Equal(Player.PlayerStates.STAND, player.playerState);
			Assert.Contains("anim: stand", play.Run("show"));
		}
	}
}
