/*
 * Checks the car's pickup handling. It either drives through the level or sends OnTriggerEnter
 * straight to the car with throwaway trigger colliders, then reads GameManager's scores and
 * power-up flags. The bubble tests use the numbered run "1" to "21", where only the next number
 * scores.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PickupTests : Game
{
	/// <summary>
	/// Only a name and a trigger box are given; the car's handler tells pickups apart by that name,
	/// as the tests below show.
	/// </summary>
	static Collider Trigger(string name)
	{
		GameObject go = new GameObject(name);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		return box;
	}

	static void Touch(Car car, Collider c) { Host.Send(car.gameObject, "OnTriggerEnter", c); }

	[Fact]
	public void DrivingThroughThePickupsScoresThemGrantsThePowerUpsAndRemovesThem()
	{
		Car car = Level();
		Frames(300, "up");
		// The expected total is 43100 points from the pickups along the track.
		Assert.Equal(100 + 500 + 5000 + 5 * 2500 + 5000 + 20000, GameManager.bonScore);
		Assert.Equal(new[] { 1, 1, 2 }, new[] { GameManager.bon100, GameManager.bon500, GameManager.bon5000 });
		Assert.True(GameManager.nitroEnabled && GameManager.teleportEnabled && GameManager.mirrorEnabled && GameManager.superjumpEnabled && GameManager.gravityEnabled && GameManager.hardtoreach);
		Assert.Equal(3, GameManager.teleports);
		// Each scored pickup was removed as it was taken, so none are left to count.
		Assert.Equal(0, GameManager.num_bonuses);
		Assert.Null(GameObject.Find("bonus_nitro"));
		Assert.Null(GameObject.Find("hardarea"));
	}

	[Fact]
	public void TheLevelStartAsksForEightyPercentOfTheScoredBonusesRoundedUp()
	{
		Level("bonus");
		// Rerunning Start recounts the scored bonuses and asks for 80% of them, rounded up. The
		// level's 3 scored bonuses need ceil(2.4) = 3. Adding the two scored triggers makes 5,
		// which needs 4, and nitro is not counted.
		Assert.Equal(3, GameManager.num_bonuses);
		Trigger("bonus_5000p");
		Trigger("bonus_100p");
		Trigger("bonus_nitro");
		GameObject.Find("gameStatus").GetComponent<gameStatus>().Start();
		Assert.Equal(4, GameManager.num_bonuses);
	}

	[Fact]
	public void BubblesMustBeTakenInOrder()
	{
		Car car = Level("1to21");
		GUIText next = GameObject.Find("nextBubble").guiText;
		Assert.Equal("01", next.text);
		Frames(420, "up");
		// 1500 is two bubbles taken in order at 1000 each, less 500 for one touched out of order.
		Assert.Equal(1000 - 500 + 1000, GameManager.bubbleScore);
		Assert.Equal(2, GameManager.bubbleCount);
		Assert.Equal("03", next.text);
		Assert.Null(GameObject.Find("1"));
		Assert.NotNull(GameObject.Find("3"));
		// The guide arrow must point at bubble 3, with a dot product above 0.99.
		Vector3 toThree = GameObject.Find("3").transform.position - car.arrow.transform.position;
		Assert.True(Vector3.Dot(car.arrow.transform.TransformDirection(Vector3.forward), toThree.normalized) > 0.99f);
	}

	[Fact]
	public void AWrongBubbleCostsFiveHundredOncePerErrorDisplay()
	{
		Car car = Level("1to21");
		Touch(car, Bubble("5"));
		// While the error image shows, more wrong bubbles cost nothing. Once it has gone, which is
		// within 110 frames here, the next wrong one costs 500 again and that bubble stays.
		Assert.Equal(-500, GameManager.bubbleScore);
		Assert.True(GameObject.Find("collectedError").guiTexture.enabled);
		Frames(30);
		Touch(car, Bubble("6"));
		Assert.Equal(-500, GameManager.bubbleScore);
		Frames(80);
		Assert.False(GameObject.Find("collectedError").guiTexture.enabled);
		Touch(car, Bubble("6"));
		Assert.Equal(-1000, GameManager.bubbleScore);
		Assert.NotNull(GameObject.Find("6"));
	}

	[Fact]
	public void LastBubbleLeavesNoTarget()
	{
		Car car = Level("1to21");
		for (int n = 1; n <= 21; n++)
		{
			Touch(car, Bubble(n.ToString()));
			Frames(30);
		}
		// 21 bubbles at 1000 each gives 21000, and "--" means there is no next target.
		Assert.Equal(21000, GameManager.bubbleScore);
		Assert.Equal("--", GameObject.Find("nextBubble").guiText.text);
	}

	[Fact]
	public void PickupNamesAreDebouncedForHalfASecondAndOnlySomeTriggersStay()
	{
		Car car = Level();
		// Two triggers with the same name in one frame score once. The same name scores again 26
		// frames later, so the debounce ends before then.
		Collider a = Trigger("bonus_100p_500p"), b = Trigger("bonus_100p_500p");
		Touch(car, a);
		Touch(car, b);
		Assert.Equal(100, GameManager.bonScore);
		Assert.True(car.audioBonus.audio.isPlaying);
		Frames(26);
		Touch(car, Trigger("bonus_100p_500p"));
		Assert.Equal(200, GameManager.bonScore);
		// Lever, peg, pnch, camera and bubble triggers survive a touch, while the crate and both
		// bonus triggers are destroyed.
		Collider[] kept = { Trigger("Lever_1"), Trigger("peg_2"), Trigger("pnch_3"), Trigger("camera_zone"), Trigger("big_bubble") };
		Collider crate = Trigger("crate");
		foreach (Collider c in kept) { Touch(car, c); Frames(26); }
		Touch(car, crate);
		Frames(1);
		Assert.False(a || b || crate);
		Assert.True(kept.All(c => c));
	}
}
