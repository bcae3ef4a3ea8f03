using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[Collection("Game")]
public class SharedScratch2
{
	ITestOutputHelper o;
	public SharedScratch2(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Diag()
	{
		GameFixture.Boot();
		GameHost.Game.Exec("click UI_MainMenu DoAction play_offline");
		GameHost.Game.Exec("click Dialog_PlayPrefs Play");
		GameHost.Game.Exec("frames 3");
		int withRb = 0, withRem = 0, all = 0;
		foreach (var p in Object.FindObjectsOfType<ItemPickup>()) { all++; if (p.GetComponent<Rigidbody>() != null) withRb++; if (p.GetComponent<RemoveRigidBodyAfterFall>() != null) withRem++; }
		o.WriteLine("early all " + all + " rb " + withRb + " rem " + withRem);
		GameHost.Game.Exec("frames 200");
		withRb = 0; withRem = 0; all = 0;
		foreach (var p in Object.FindObjectsOfType<ItemPickup>()) { all++; if (p.GetComponent<Rigidbody>() != null) withRb++; if (p.GetComponent<RemoveRigidBodyAfterFall>() != null) withRem++; o.WriteLine(p.name + " " + p.transform.position); }
		o.WriteLine("late all " + all + " rb " + withRb + " rem " + withRem);
	}
}
