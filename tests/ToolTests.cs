/*
 * Runs editor tools and small value types outside the editor. A context-menu item is invoked by
 * reflection on a flat-navmesh creator built over a fixed scene of tagged meshes and colliders,
 * and the expected world vertices are traced from that layout. The Curvy tests check how vectors,
 * ranges and distributions clamp and validate their values. The EnumExt test checks flag lookup
 * and setting.
 */
using System;
using System.Linq;
using FluffyUnderware.Curvy;
using UnityEngine;
using Xunit;

public class ToolTests : GameTest
{
	/// <summary>
	/// AB is A and B together, which checks that a multi-bit flag must be set whole; 8 is no
	/// defined value.
	/// </summary>
	[Flags] enum F { A = 1, B = 2, AB = 3, C = 4 }

	/// <summary>Runs the component's context-menu item, as the editor does.</summary>
	static void Menu(MonoBehaviour mb, string item)
	{
		// GetMethods lists only public methods. Single fails unless exactly one of them carries
		// the item.
		mb.GetType().GetMethods().Single(m => m.GetCustomAttributes(typeof(ContextMenu), false)
			.Any(a => ((ContextMenu)a).menuItem == item)).Invoke(mb, null);
	}

	/// <summary>An object at pos under parent carrying a triangle mesh (0,0,0), (2,0,0), (0,0,2).</summary>
	static Transform Part(Transform parent, Vector3 pos, string tag = null)
	{
		var go = new GameObject("Part");
		go.transform.SetParent(parent);
		go.transform.position = pos;
		if (tag != null) go.tag = tag;
		var m = new Mesh();
		m.vertices = new[] { Vector3.zero, new Vector3(2, 0, 0), new Vector3(0, 0, 2) };
		m.triangles = new[] { 0, 1, 2 };
		go.AddComponent<MeshFilter>().sharedMesh = m;
		return go.transform;
	}

	/// <summary>A unit box on the layer whose top face is centred on top.</summary>
	static void Ground(Vector3 top, int layer)
	{
		var g = new GameObject("Ground");
		g.layer = layer;
		// A size-one box centred half a unit below, so its top face lies at top.y and reaches half
		// a unit around top in x and z.
		g.transform.position = top - new Vector3(0, 0.5f, 0);
		g.AddComponent<BoxCollider>();
	}

	/// <summary>A creator at (5,0,0) with two tagged meshes at height 3, an untagged one holding a tagged grandchild,
	/// ground on the casting layer 8 under two vertices and a box on another layer under a third.</summary>
	static FlatNavMeshCreator Creator()
	{
		var c = new GameObject("Creator").AddComponent<FlatNavMeshCreator>();
		c.transform.position = new Vector3(5, 0, 0);
		c.searchedTag = "Walkable";
		// A mask with bit 8 only, so the layer 0 box is not hit.
		c.castingDestination = 1 << 8;
		Part(c.transform, new Vector3(5, 3, 0), "Walkable");
		Part(c.transform, new Vector3(5, 3, 10), "Walkable");
		Part(Part(c.transform, new Vector3(20, 3, 0)), new Vector3(30, 3, 0), "Walkable");
		Ground(new Vector3(5, 1, 0), 8);
		Ground(new Vector3(7, 2, 10), 8);
		Ground(new Vector3(5, 2.5f, 10), 0);
		return c;
	}

	[Fact]
	public void MakeFlatMeshesDropsTheTaggedMeshesOntoTheGroundAndRemoveDeletesTheResult()
	{
		var c = Creator();
		Menu(c, "MakeFlatMeshes");

		var flat = GameObject.Find("/FlatMesh");
		// (5,3,0) lands on the ground at height 1. (7,3,0) and (5,3,2) lie outside that unit box,
		// and (5,3,10) lies over the layer 0 box only. (7,3,10) lands at 2.
		Mesh mesh = flat.GetComponent<MeshFilter>().sharedMesh;
		// In world space: hits take the ground's height; no ground on the casting layer gives 0.
		Assert.Equal(new[] { new Vector3(5, 1, 0), new Vector3(7, 0, 0), new Vector3(5, 0, 2),
			new Vector3(5, 0, 10), new Vector3(7, 2, 10), new Vector3(5, 0, 12) },
			mesh.vertices.Select(flat.transform.TransformPoint).ToArray());
		// Six vertices, two triangles: only the creator's two tagged children are used, and the
		// tagged grandchild at (30,3,0) adds nothing.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, mesh.triangles);
		Assert.NotNull(flat.GetComponent<MeshRenderer>());

		Menu(c, "RemoveFlatMeshes");
		Assert.Null(GameObject.Find("/FlatMesh"));
		Assert.NotNull(GameObject.Find("/Creator"));
	}

	[Fact]
	public void RemoveFlatMeshesTakesOneObjectOfTheChildNameAtATime()
	{
		var c = Creator();
		c.childName = "NavFlat";
		Menu(c, "MakeFlatMeshes");
		// Two runs leave two objects named NavFlat, and each removal takes away one of them.
		Menu(c, "MakeFlatMeshes");
		Menu(c, "RemoveFlatMeshes");
		Assert.NotNull(GameObject.Find("/NavFlat"));
		Menu(c, "RemoveFlatMeshes");
		Assert.Null(GameObject.Find("/NavFlat"));
	}

	[Fact]
	public void CurvyVectorClampsToZeroOneWhenRelativeAndToMaxDistanceWhenAbsolute()
	{
		// A relative position of 1.5 is clamped to 1. Direction 0 reads as -1 and 3 as 1.
		var v = new CurvyVector(1.5f, 0);
		Assert.Equal(1f, v.Position);
		Assert.Equal(-1, v.Direction);
		v.Direction = 3;
		Assert.Equal(1, v.Direction);
		v.Position = -0.2f;
		Assert.Equal(0f, v.Position);
		// With a maximum of 10, 7 stands and 12 becomes 10. Validate(4) clamps to the new maximum,
		// and back in relative mode the position reads 1. The last vector's 9 is clamped to its
		// maximum of 8.
		v.Absolute(10f);
		v.Position = 7f;
		Assert.Equal(7f, v.Position);
		v.Position = 12f;
		Assert.Equal(10f, v.Position);
		v.Validate(4f);
		Assert.Equal(4f, v.Position);
		v.Relative();
		Assert.Equal(1f, v.Position);
		Assert.Equal(8f, new CurvyVector(9f, 1, 8f).Position);
	}

	[Fact]
	public void CurvyRangeKeepsFromAtOrBelowToWithinItsModesBounds()
	{
		Assert.Equal(1f, new CurvyRange().Length);
		// Both ends are clamped into 0..1. For NonLinear, From 1.5 becomes 1 and To 0.3 is raised
		// to From.
		var r = CurvyRange.Relative(-0.5f, 2f);
		Assert.Equal(0f, r.From);
		Assert.Equal(1f, r.To);
		r = CurvyRange.NonLinear(1.5f, 0.3f);
		Assert.Equal(1f, r.From);
		Assert.Equal(1f, r.To);
		// Absolute 2..30 has length 28, and Validate(20) lowers To to 20, giving 18. Equals also
		// compares the mode and is false for a value that is no range.
		r = CurvyRange.Absolute(2f, 30f);
		Assert.Equal(28f, r.Length);
		r.Validate(20f);
		Assert.Equal(18f, r.Length);
		Assert.True(r.Equals((object)new CurvyRange(CurvyRange.RangeMode.Absolute, 2f, 20f)));
		Assert.False(r.Equals((object)new CurvyRange(CurvyRange.RangeMode.Relative, 2f, 20f)));
		Assert.False(r.Equals("range"));
	}

	[Fact]
	public void CurvyDistributionValidateRaisesZeroAndNegativeSettingsToTheirMinimums()
	{
		var d = new CurvyDistribution();
		d.Validate();
		Assert.True(d.Equals(new CurvyDistribution(CurvyDistribution.DistributionMode.Distance, 1f, 5f, 0.2f)));
		// Validate raises the zero and negative inputs: Angle and MinDistance become 0.001, Step
		// 0.0001.
		d = CurvyDistribution.Adaptive(0f, -1f);
		d.Validate();
		Assert.Equal(0.001f, d.Angle);
		Assert.Equal(0.001f, d.MinDistance);
		Assert.Equal(0.0001f, d.Step);
	}

	[Fact]
	public void EnumExtFindsAnyWholeFlagAndSetsOrClearsBits()
	{
		// With several flags HasFlag is true if any one is set whole. A does not hold all of AB.
		// No flags throws ArgumentNullException, the undefined 8 throws ArgumentException. Set
		// adds, Set with false clears, and SetAll gives every defined flag.
		Assert.True(F.AB.HasFlag(F.C, F.A));
		Assert.False(EnumExt.HasFlag(F.A, F.AB));
		Assert.Throws<ArgumentNullException>(() => EnumExt.HasFlag(F.A));
		Assert.Throws<ArgumentException>(() => EnumExt.HasFlag(F.A, (F)8));
		Assert.Equal(F.A | F.C, F.A.Set(F.C));
		Assert.Equal(F.B, F.AB.Set(F.A, false));
		Assert.Equal(F.AB | F.C, F.A.SetAll<F>());
	}
}
