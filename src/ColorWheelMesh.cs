/*
 * Builds a flat, vertex-colored disc with one equal pie slice per color, taking the colors from
 * the ColorSettings object's blockColors at Start. CreateWheel passes each slice's angles to
 * addSlice, which appends to shared vertex, index and color lists; CreateWheel then writes those
 * lists into the MeshFilter's mesh.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (MeshRenderer))]
[RequireComponent (typeof (MeshFilter))]
public class ColorWheelMesh : MonoBehaviour {
	private MeshFilter meshFilter;
	private MeshRenderer meshRenderer;
  
	Color[] wheelColors;

	void Start () {
		meshFilter = gameObject.GetComponent<MeshFilter> ();
		wheelColors = GameObject.Find ("ColorSettings").GetComponent<ColorSettings> ().blockColors;
		CreateWheel ();
	}

	void CreateWheel () {
		var vertices = new List<Vector3> ();
		var triangles = new List<int> ();
		var colors = new List<Color>();

		// add all slices from wheelColors
		var sliceCount = wheelColors.Length;
		// With 4 colors the span is π/2, and since the angle drops before each slice, the first
		// slice covers 3π/2 to 2π and the rest follow in decreasing angle.
		var sliceSpanAngle = (Mathf.PI * 2) / sliceCount;
		var angle = Mathf.PI * 2;

		foreach (Color sliceColor in wheelColors) {
			angle -= sliceSpanAngle;
			addSlice (angle, sliceSpanAngle, vertices, triangles, colors, sliceColor);
		}

		// create the mesh
		var mesh = meshFilter.mesh;
		if (mesh == null) {
			// if there is no mesh assign it
			mesh = new Mesh ();
			meshFilter.mesh = mesh;
		}

		// Clearing first stops the old triangle indices from pointing past the new vertices while
		// they are assigned.
		mesh.Clear ();
		mesh.vertices = vertices.ToArray ();
		mesh.triangles = triangles.ToArray ();
		mesh.colors = colors.ToArray ();
	}

	void addSlice(float startAngle, float span, 
		List<Vector3> vertices, List<int> triangles, List<Color> colors,
		Color color) {
		var sliceCount = 4;
		var outerRadius = 1.4f;
		// Each triangle gets three fresh vertices and three indices, so the index count always
		// equals the vertex count: 4 parts per slice give 12 vertices.
		var triCounter = triangles.Count; // calculate start index from triangle count
		var innerAngle = span / sliceCount;

		// draw the slice from the center to its outer segments
		var currentSliceAngle = startAngle;

		for (int k = 0; k < sliceCount; k++) {

			// calculate new vertices
			vertices.Add (Vector3.zero);
			vertices.Add (new Vector3(outerRadius * Mathf.Cos(currentSliceAngle), outerRadius * Mathf.Sin(currentSliceAngle), 0));
			vertices.Add (new Vector3(outerRadius * Mathf.Cos(currentSliceAngle + innerAngle), outerRadius * Mathf.Sin(currentSliceAngle + innerAngle), 0));

			// calculate triangles
			triangles.Add(triCounter);
			triangles.Add(triCounter + 2);
			triangles.Add(triCounter + 1);

			triCounter += 3;

			// add colors
			for(int i = 0; i < 3; i++) {
				colors.Add(color);
			}
			
			currentSliceAngle += innerAngle;
		}
	}
}
