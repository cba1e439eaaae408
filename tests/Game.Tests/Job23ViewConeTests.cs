/*
 * Tests the enemy view cone. A FieldOfView is built at eye height 1 next to obstacles, and then
 * two things are checked: the rim of its generated mesh, and what IsPositionInFieldOfView answers
 * for a point and a height. The private outline list is read by reflection to show that a cone
 * whose renderer is off does not rebuild its outline.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Job23ViewConeTests : GameTest
	{
		// A cone at eye height 1 looking along +z, as an enemy carries it.
		static FieldOfView Cone(float angle, float radius)
		{
			// Each cone gets a VertexDBForFieldOfView object created before the cone is switched
			// on.
			new GameObject("VertexDBForFieldOfView").AddComponent<VertexDBForFieldOfView>();
			GameObject eye = new GameObject("FieldOfView");
			eye.transform.position = new Vector3(0f, 1f, 0f);
			// The object stays inactive while angle, radius and material are set, so its startup
			// code already sees them when it is switched back on.
			eye.active = false;
			FieldOfView fov = eye.AddComponent<FieldOfView>();
			fov.angle = angle;
			fov.radius = radius;
			fov.material = new Material(Shader.Find("Unlit/Transparent"));
			eye.active = true;
			Frames(3);
			return fov;
		}

		[Fact]
		public void ConeIsClippedByAWallAndSeesOnlyWhatTheWallDoesNotHide()
		{
			Stage.Obstacle("Wall", new Vector3(0f, 0f, 5f), new Vector3(2f, 8f, 1f));
			FieldOfView fov = Cone(90f, 10f);

			Mesh mesh = fov.GetComponent<MeshFilter>().sharedMesh;
			// The rim is every distinct vertex used by a triangle, leaving out the apex at the
			// origin.
			Vector3[] rim = mesh.triangles.Distinct().Select(i => mesh.vertices[i]).Where(v => v != Vector3.zero).ToArray();
			// The wall is centred at z 5 and 1 deep, so its front face is at z 4.5 and the ray
			// straight ahead stops there.
			Assert.Contains(rim, v => Mathf.Abs(v.x) < 0.1f && Mathf.Abs(v.z - 4.5f) < 0.01f);
			Assert.DoesNotContain(rim, v => Mathf.Abs(v.x) < 1f && v.z > 4.6f);
			// A 90° cone has edges at ±45°. With radius 10 the edge ends are x = ±10·sin 45° ≈
			// ±7.071 and z ≈ 7.071.
			Assert.Contains(rim, v => Mathf.Abs(v.x + 7.071f) < 0.01f && Mathf.Abs(v.z - 7.071f) < 0.01f);
			Assert.Contains(rim, v => Mathf.Abs(v.x - 7.071f) < 0.01f && Mathf.Abs(v.z - 7.071f) < 0.01f);

			// The wall spans x -1 to 1 and is 8 tall. (3,3,8) is beside it, (0,3,8) is behind it,
			// (-9,3,2) is about 77° off-axis, and (3,3,12) is about 12.4 away, beyond radius 10.
			Assert.True(fov.IsPositionInFieldOfView(new Vector3(3f, 3f, 8f), 3f));
			Assert.False(fov.IsPositionInFieldOfView(new Vector3(0f, 3f, 8f), 3f));
			Assert.False(fov.IsPositionInFieldOfView(new Vector3(-9f, 3f, 2f), 3f));
			Assert.False(fov.IsPositionInFieldOfView(new Vector3(3f, 3f, 12f), 3f));

			// Off screen the outline is kept as it is, however often the enemy asks.
			fov.renderer.enabled = false;
			List<Vector3> outline = (List<Vector3>)typeof(FieldOfView).GetField("fieldOfViewVertex", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(fov);
			int corners = outline.Count;
			for (int i = 0; i < 20; i++)
			{
				Assert.True(fov.IsPositionInFieldOfView(new Vector3(3f, 3f, 8f), 3f));
				Engine.Step();
			}
			Assert.Equal(corners, outline.Count);
			NoErrors();
		}
	
		[Fact]
		public void LowWallHidesOnlyACrouchingPlayerAndAnAngleOver360Wraps()
		{
			Stage.Obstacle("LowWall", new Vector3(0f, 0.4f, 5f), new Vector3(4f, 0.8f, 1f));
			FieldOfView fov = Cone(400f, 10f);
			// 400 wraps to 400 − 360 = 40.
			Assert.Equal(40f, fov.angle);

			// The low wall's top is at 0.8, so a height of 3 is seen over it and a height of 0.1
			// is hidden. With a 20° half-angle, (1,3,6) at about 9.5° is inside the cone and
			// (3,3,5.2) at about 30° is outside it.
			Assert.True(fov.IsPositionInFieldOfView(new Vector3(0f, 3f, 8f), 3f));
			Assert.False(fov.IsPositionInFieldOfView(new Vector3(0f, 0.1f, 8f), 0.1f));
			Assert.True(fov.IsPositionInFieldOfView(new Vector3(1f, 3f, 6f), 3f));
			Assert.False(fov.IsPositionInFieldOfView(new Vector3(3f, 3f, 5.2f), 3f));
			NoErrors();
		}
	}
}
