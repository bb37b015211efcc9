/*
 * Scripted Play runs check the Player state machine: debris knocks the player into FALL, then
 * GETUP and back to STAND; a grounded hit sets jumpSpeed to 4 and an airborne one to 2.
 */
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
			
			// Each further Run advances the same play, so the states are checked in order.
			play.Run("45");
			Assert.Equal(Player.PlayerStates.GETUP, player.playerState);
			
			play.Run("40");
			Assert.Equal(Player.PlayerStates.STAND, player.playerState);
			Assert.Contains("anim: stand", play.Run("show"));
		}
	}
	
	[Fact]
	public void DebrisPopsThePlayerUpHarderOnTheGroundThanInTheAirAndJumpsNeedTheGround () {
		using (Play play = new Play()) {
			play.Run("2 O", "2");
			Player player = play.player;
			player.HitByDebris();
			Assert.Equal(4f, play.Field<float>(player, "jumpSpeed"));
			play.Run("1");
			float speed = play.Field<float>(player, "jumpSpeed");
			player.HitByDebris();
			// Jump while in FALL leaves jumpSpeed untouched.
			player.Jump();
			Assert.Equal(speed, play.Field<float>(player, "jumpSpeed"));
			Assert.Equal(Player.PlayerStates.FALL, player.playerState);
			
			play.Run("45", "40", "1 UpArrow", "1");
			Assert.Equal(Player.PlayerStates.JUMP_UP, player.playerState);
			speed = play.Field<float>(player, "jumpSpeed");
			// A second Jump during JUMP_UP changes nothing, so there is no mid-air jump.
			player.Jump();
			Assert.Equal(speed, play.Field<float>(player, "jumpSpeed"));
			player.HitByDebris();
			Assert.Equal(2f, play.Field<float>(player, "jumpSpeed"));
			Assert.Equal(Player.PlayerStates.FALL, player.playerState);
			
			// Landing leaves the player at y 1 and prints the land sound.
			string printed = play.Run("60");
			Assert.Equal(1f, player.transform.position.y);
			Assert.Contains("sound: land 1", printed);
		}
	}
}
