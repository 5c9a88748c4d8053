using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class Scratch : Game
{
	readonly ITestOutputHelper o;
	public Scratch(ITestOutputHelper o) { this.o = o; }
	void P(Car c, string s) { o.WriteLine($"{s} t={Time.time:0.00} pos={c.transform.position} v={c.rigidbody.velocity} w={c.rigidbody.angularVelocity.magnitude:0.0} e={c.transform.eulerAngles} off={c.offGround} ht={GameManager.hangTime}/{GameManager.hangTimeA}/{GameManager.hangTimeI} ss={GameManager.superSpin} wh={GameManager.Wheelie} rot={GameManager.rotScore} {string.Join(",", Host.Errors)}"); }
	[Fact]
	public void Probe()
	{
		Car c = Level();
		GameManager.superjumpEnabled = true;
		Frames(1, "jump");
		for (int i = 0; i < 14; i++) { Frames(10); P(c, "sjump"); }
		GameManager.car_choice = 8;
		Frames(1, "jump");
		for (int i = 0; i < 22; i++) { Frames(10); P(c, "8jump"); }
	}
}
