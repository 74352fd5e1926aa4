/*
 * Checks that the mirror camera's oblique projection in Level1 sends points of a clip plane to the
 * near plane's depth of -1, and a farther point deeper.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ObliqueNearTests
{
	[Fact]
	public void PointsOfTheClipPlaneLandOnTheNearPlane()
	{
		Commands.Start("Level1");
		Camera mirror = GameObject.Find("Car").transform.FindChild("MirrorCamera").GetComponent<Camera>();
		// In camera space the camera looks down -z; this plane, tilted, lies 5 units ahead.
		Vector4 plane = new Vector4(0, 0.3f, -1, -5);
		Matrix4x4 oblique = mirror.GetComponent<ObliqueNear>().CalculateObliqueMatrix(mirror.projectionMatrix, plane);
		// Each point satisfies 0.3y - z - 5 = 0; for example, 0.3*2 + 4.4 - 5 = 0.
		foreach (Vector3 point in new[] { new Vector3(0, 0, -5), new Vector3(1, 2, -4.4f), new Vector3(-3, -1, -5.3f) })
			Assert.Equal(-1, oblique.MultiplyPoint(point).z, 3);
		Assert.True(oblique.MultiplyPoint(new Vector3(0, 0, -20)).z > -1);
	}
}
