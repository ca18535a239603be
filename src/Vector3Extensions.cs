/*
 * Adds xz(), which drops a vector onto the horizontal plane: (3, 5, 7) becomes (3, 0, 7).
 */
using UnityEngine;

public static class Vector3Extensions 
{
	public static Vector3 xz(this Vector3 vector) 
	{
		return new Vector3 (vector.x, 0f, vector.z);
	}
}
