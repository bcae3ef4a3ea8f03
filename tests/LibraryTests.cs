/*
 * Checks small helper classes and scene components outside a match: checksums, Bezier points, list
 * resizing, random names and timers, then components built on fresh GameObjects and stepped with
 * the host's frames command. Each test boots a fresh data folder first, and the second test puts
 * the static NetGame.state back in a finally block so later tests in the shared collection start
 * disconnected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class LibraryTests
{
	/// <summary>
	/// Steps the engine by running the host's frames command, so timers and components advance just
	/// as they do in the other tests.
	/// </summary>
	static void Frames(int n)
	{
		GameHost.Game.Exec("frames " + n);
	}

	// J26: the library calls not covered by SharedTests
	[Fact]
	public void LibraryCallsGiveTheirResults()
	{
		GameFixture.Boot();
		// The same nine bytes go through the array, stream-range and byte-array entry points, and
		// all three must give one checksum; the byte form must equal BitConverter's bytes of that
		// value.
		byte[] check = Encoding.ASCII.GetBytes("123456789");
		Crc32 crc = new Crc32();
		Assert.Equal(0xCBF43926u, crc.ComputeChecksum(check, 9));
		Assert.Equal(0xCBF43926u, crc.ComputeChecksumFromTo(new MemoryStream(check), 0, 9));
		Assert.Equal(BitConverter.GetBytes(0xCBF43926u), crc.ComputeChecksumBytes(check, 9));

		// Quadratic point at t = 0.5 weighs the points 0.25, 0.5 and 0.25: x = 0.5·1 + 0.25·2 = 1
		// and y = 0.5·2 = 1.
		Assert.Equal(new Vector3(1f, 1f, 0f), Bezier.GetPoint(Vector3.zero, new Vector3(1f, 2f, 0f), new Vector3(2f, 0f, 0f), 0.5f));
		BezierCurve curve = new GameObject("Curve").AddComponent<BezierCurve>();
		curve.transform.position = new Vector3(10f, 0f, 0f);
		curve.points = new Vector3[] { Vector3.zero, Vector3.up, new Vector3(1f, 1f, 0f), Vector3.right };
		// t = -1 gives the first control point plus the transform's offset of 10 on x.
		Assert.Equal(new Vector3(10f, 0f, 0f), curve.GetPoint(-1f));
		Assert.Equal(new Vector3(11f, 0f, 0f), curve.GetPoint(1f));
		// Cubic weights at t = 0.5 are 0.125, 0.375, 0.375 and 0.125, so x = 0.375 + 0.125 = 0.5
		// and y = 0.375 + 0.375 = 0.75, shifted by 10 on x.
		Assert.Equal(new Vector3(10.5f, 0.75f, 0f), curve.GetPoint(0.5f));
		Assert.Equal(Vector3.up, curve.GetDirection(0f));

		List<int> list = new List<int> { 1, 2, 3 };
		// Growing pads the list with the given value, and shrinking keeps the first items.
		list.Resize(5, 9);
		Assert.Equal(new int[] { 1, 2, 3, 9, 9 }, list);
		list.Resize(2);
		Assert.Equal(new int[] { 1, 2 }, list);

		// Names are random, so twenty draws each check that the first word comes from lastNames
		// and the second from firstNames.
		for (int i = 0; i < 20; i++)
		{
			string[] name = CharacterNames.getRandomNameOfficialStyle().Split(' ');
			Assert.Contains(name[0], CharacterNames.lastNames);
			Assert.Contains(name[1], CharacterNames.firstNames);
		}

		List<string> fired = new List<string>();
		// Each timer calls Add on the list with its argument; only the second timer repeats.
		TimerManager.singleton.CreateTimer(fired, "Add", false, 0.5f, "once");
		GameTimer repeat = TimerManager.singleton.CreateTimer(fired, "Add", true, 0.5f, "again");
		// Fourteen frames stay under the 0.5 s interval and three more pass it, so both timers
		// fire once.
		Frames(14);
		Assert.Empty(fired);
		Frames(3);
		Assert.Equal(2, fired.Count);
		Frames(17);
		// After seventeen more frames only the repeating timer fires again, and twenty frames
		// after its deletion nothing is added.
		Assert.Equal(new string[] { "again", "once", "again" }, fired);
		TimerManager.singleton.DeleteTimer(repeat);
		Frames(20);
		Assert.Equal(3, fired.Count);
	}

	// J26: the small components, as a scene holds them
	[Fact]
	public void LibraryComponentsActOnTheirObjects()
	{
		GameFixture.Boot();
		GameObject rt = new GameObject("RT");
		// The object stays inactive until every field is set, so the component first runs when
		// SetActive(true) is called.
		rt.SetActive(false);
		RTToImage toImage = rt.AddComponent<RTToImage>();
		toImage.rtCamera = new GameObject("RTCamera").AddComponent<Camera>();
		toImage.rtCamera.tag = "MainCamera";
		toImage.targetAreaSize = new GameObject("Area").AddComponent<RectTransform>();
		toImage.targetAreaSize.sizeDelta = new Vector2(400f, 300f);
		toImage.targetRawImage = new GameObject("Raw").AddComponent<RawImage>();
		rt.SetActive(true);
		Texture first = toImage.targetRawImage.texture;
		// The 400 × 300 area gives a 600 × 450 texture, which becomes both the RawImage's texture
		// and the camera's target.
		Assert.Equal(600, first.width);
		Assert.Equal(450, first.height);
		Assert.Same(first, toImage.rtCamera.targetTexture);
		Assert.Equal(new Rect(0, 0, 600, 450), toImage.rtCamera.pixelRect);
		toImage.SetupRT();
		Frames(1);
		// A second SetupRT destroys the first texture by the next frame, and Unity's == then
		// reports it as null.
		Assert.True(first == null);

		GameObject label = new GameObject("Label");
		label.AddComponent<TextRotation>();
		// The camera is tagged MainCamera, so the label copies only its yaw: (30, 90, 10) becomes
		// (0, 90, 0).
		toImage.rtCamera.transform.eulerAngles = new Vector3(30f, 90f, 10f);
		Frames(1);
		Assert.True(Vector3.Distance(new Vector3(0f, 90f, 0f), label.transform.eulerAngles) < 0.01f);

		GameObject removed = new GameObject("Removed");
		removed.AddComponent<RemoveOnAwake>();
		// RemoveOnAwake deactivates its object at once and destroys it one frame later.
		Assert.False(removed.activeSelf);
		Frames(1);
		Assert.True(removed == null);

		GameObject single = new GameObject("SingleOnly");
		single.AddComponent<AutoHideMultiFeature>();
		GameObject any = new GameObject("NotFlagged");
		any.AddComponent<AutoHideMultiFeature>().bSingleplayerOnly = false;
		Frames(1);
		Assert.True(single.activeSelf);
		Assert.True(any.activeSelf);
		// Offline, both objects stay visible; only under NetGame.state Playing does the
		// default-flagged one hide.
		try
		{
			NetGame.state = NetGameState.Playing;
			GameObject online = new GameObject("Online");
			online.AddComponent<AutoHideMultiFeature>();
			Frames(1);
			Assert.False(online.activeSelf);
		}
		finally
		{
			NetGame.state = NetGameState.Disconnected;
		}
	}
}
