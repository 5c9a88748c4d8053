using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class Scratch : Game
{
	readonly ITestOutputHelper o;
	public Scratch(ITestOutputHelper o) { this.o = o; }
	void P(Car c, string s) { o.WriteLine($"{s} t={Time.time:0.00} pos={c.transform.position} v={c.rigidbody.velocity} w={c.rigidbody.angularVelocity.magnitude:0.0} e={c.transform.eulerAngles} off={c.offGround}"); }
	[Fact]
	public void Probe()
	{
		Car c = Level();
		Frames(250, "up");
		Frames(1, "jump");
		Frames(48);
		Frames(1, "left shift", "up");
		for (int i = 0; i < 40; i++) { Frames(2); P(c, "f"); }
	}
}
