using UnityEngine;
using Xunit;

// The first files in the build as the game uses them: the screen fit and the digit mesh.
public class LayoutTests
{
	// the 640x960 layout fitted to a wider (3:4) and a taller (640x1136) screen
	[Fact]
	public void ViewPortFitsWiderAndTallerScreens()
	{
		Host.Reset();
		Screen.SetResolution(768, 1024, false);
		ViewPortAdjuster wide = new GameObject("UI Camera", typeof(Camera)).AddComponent<ViewPortAdjuster>();
		Assert.Equal(0.75f, wide.camera.aspect, 3);
		Assert.Equal(40f, wide.offx, 2);
		Assert.Equal(480f, wide.camera.orthographicSize, 2);

		Screen.SetResolution(640, 1136, false);
		ViewPortAdjuster tall = new GameObject("Sub Camera", typeof(Camera)).AddComponent<ViewPortAdjuster>();
		Assert.Equal(88f, tall.offy, 2);
		Assert.Equal(0f, tall.offx);
		Assert.Equal(568f, tall.camera.orthographicSize, 1);
		Host.Reset();
	}

	// a value drawn through exgraph's Number gets one quad (4 vertices, 2 triangles) per digit shown
	[Fact]
	public void NumberBuildsOneQuadPerDigit()
	{
		Host.Reset();
		Host.RegisterPrefab("Prefab/droidPrefab", new GameObject("droidPrefab", typeof(MeshFilter), typeof(MeshRenderer), typeof(Flatdraw)));
		ascPre.prfdroid = (GameObject)Resources.Load("Prefab/droidPrefab");
		exgraph exg = new GameObject("exg").AddComponent<exgraph>();
		GameObject[] dro = new GameObject[1];
		exg.preSetNumber((Material)Resources.Load("num", typeof(Material)), 0, null, dro, 0, null);
		exg.drawImageNumber(0f, 0f, 0f, 5, 4207, 0x00a00018, 0, 0x00100018, 0f, 0f, 0, dro, 0);
		Mesh mesh = dro[0].GetComponent<MeshFilter>().mesh;
		Assert.Equal(16, mesh.vertices.Length);
		Assert.Equal(24, mesh.triangles.Length);
		Host.Reset();
	}
}
