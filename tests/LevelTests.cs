/*
 * Checks how LevelData reads the shipped level and drops items. The level has three stages, a step
 * that omits a speed keeps the current one, an unknown item code is logged, and code 10 adds no
 * item.
 */
using UnityEngine;
using Xunit;

public class LevelTests {
	
	[Fact]
	public void ShippedLevelHasThreeStagesAndAStepWithoutSpeedKeepsTheSpeed () {
		using (Play play = new Play()) {
			play.Run("2 O");
			LevelData level = play.main.GetComponent<LevelData>();
			// currentStageLength is not reached directly, so Play.Field reads it by reflection.
			Assert.Equal(3, play.Field<int>(level, "currentStageLength"));
			Assert.Equal(1, level.currentStep);
			Assert.Equal(LevelData.fast, level.runSpeed);
			
			play.Run("30");
			Assert.Equal(2, level.currentStep);
			Assert.Equal(LevelData.fast, level.runSpeed);
			
			play.Run("30");
			Assert.Equal(LevelData.medium, level.runSpeed);
		}
	}
	
	[Fact]
	public void UnknownItemsAreLoggedAndCoffeeDropsNothing () {
		using (Play play = new Play()) {
			play.Run("2 O");
			LevelData level = play.main.GetComponent<LevelData>();
			int items = play.main.GetItemList().Count;
			// DropItem is called directly here, so code 7 must log a pattern problem without any
			// level step being involved.
			level.DropItem("7", 3);
			Assert.Contains("log: DROP PATTERN PROBLEM! --7", play.printed);
			level.DropItem("10", 3);
			Assert.Equal(items, play.main.GetItemList().Count);
		}
	}
}
