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
		GameHost.Game.Exec("frames 2"); GameHost.Game.Exec("click Dialog_FreeGun Response_No");
		ItemPickup p = Object.FindObjectsOfType<ItemPickup>()[0];
		for (int i = 0; i < 12; i++)
		{
			Rigidbody rb = p.GetComponent<Rigidbody>();
			Collider c = p.GetComponentInChildren<Collider>();
			o.WriteLine(i + " " + p.transform.position + " v " + (rb == null ? "none" : rb.velocity.ToString()) + " col " + (c == null ? "none" : c.bounds.min + "/" + c.bounds.max) + " t " + Time.time + " ts " + Time.timeScale);
			GameHost.Game.Exec("frames 1");
		}
	}
}
