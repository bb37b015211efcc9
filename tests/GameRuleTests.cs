/*
 * Checks two game rules through a Play session. The list of landed donuts is capped at fifty and
 * loses its oldest entry first. Donut count pop-ups fade out in pairs and leave the newest one
 * untouched.
 */
using UnityEngine;
using Xunit;

public class GameRuleTests {
	
	/// <summary>
	/// Instantiates the Donut1 resource at the given x and y on the LevelData.DROP_DEPTH plane, so
	/// a test can place a donut by hand instead of waiting for the level to drop one.
	/// </summary>
	private static GameObject Drop (float x, float y) {
		return (GameObject)Object.Instantiate(Resources.Load("Donut1"), new Vector3(x, y, LevelData.DROP_DEPTH), Quaternion.identity);
	}
	
	[Fact]
	public void AtMostFiftyLandedDonutsAreKeptTheOldestGoingFirst () {
		using (Play play = new Play()) {
			play.Run("2 O", "90 RightArrow");
			// The first hand-placed donut is kept so the test can check that it is destroyed once
			// fifty more have landed after it.
			GameObject first = Drop(-3f, 0.55f);
			play.Run("3");
			for (int i = 0; i < 50; i++) {
				Drop(-3f, 0.55f);
			}
			play.Run("3");
			// A destroyed Unity object converts to false, so this asserts that the oldest donut
			// was removed while the private list still holds exactly fifty.
			Assert.False(first);
			Assert.Equal(50, play.Field<System.Collections.Generic.List<GameObject>>(play.main, "donutsGroundList").Count);
		}
	}
	
	[Fact]
	public void CountPopUpsFadeTwoAtATime () {
		using (Play play = new Play()) {
			play.Run("2 O", "2");
			System.Collections.Generic.List<DonutCount> shown = new System.Collections.Generic.List<DonutCount>();
			for (int i = 1; i <= 4; i++) {
				// Each donut is placed half a unit right of the player at height 1.5, so the next
				// "1" raises the count by exactly one.
				Drop(play.player.transform.position.x + 0.5f, 1.5f);
				play.Run("1");
				Assert.Equal(i, play.main.GetDonutCount());
				shown.Add(Engine.objects.FindLast(delegate (GameObject obj) { return obj.GetComponent<DonutCount>(); }).GetComponent<DonutCount>());
				// After the third pop-up an extra "40" lets the earlier fades run. The asserts
				// below expect the first two gone, the third still carrying one iTween and the
				// fourth none yet.
				if (i == 3) {
					play.Run("40");
				}
			}
			Assert.False(shown[0]);
			Assert.False(shown[1]);
			Assert.True(shown[2]);
			Assert.True(shown[3]);
			Assert.Single(shown[2].gameObject.GetComponents<iTween>());
			Assert.Empty(shown[3].gameObject.GetComponents<iTween>());
			play.Run("40");
			Assert.False(shown[2]);
			Assert.Equal("4", shown[3].label.text);
		}
	}
}
