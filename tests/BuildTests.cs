/*
 * Checks ammo pickup over three frames: the reserve label first reads "/ 0"; then, with the gun
 * script off, a trigger box tagged Ammo sets get_Meg and is removed; once the gun is re-enabled,
 * the flag clears and the reserve reads "/ 60".
 */
using UnityEngine;
using Xunit;

public class BuildTests : SceneTest {
	[Fact]
	public void AmmoBoxMetByThePlayerAddsSixtyRoundsToTheReserveNextFrame() {
		PlayerController1 gun = MarinePlayer();
		Engine.Frame(Frame);
		Assert.Equal("/ 0", gun.total__Megs_Bullets.text);
		gun.enabled = false;
		GameObject ammo = Box("Ammo box", "Ammo", new Vector3(0, 0, 0.5f), Vector3.one, true);
		Engine.Frame(Frame);
		Assert.True(PlayerRelativeControl.get_Meg);
		Assert.False(ammo);
		gun.enabled = true;
		Engine.Frame(Frame);
		Assert.False(PlayerRelativeControl.get_Meg);
		Assert.Equal("/ 60", gun.total__Megs_Bullets.text);
	}
}
