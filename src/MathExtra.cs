using UnityEngine;

public static class MathExtra {

	/// <summary>
	/// Intersection of the infinite line through a1 and a2 with the infinite line through b1 and
	/// b2.
	/// </summary>
	public static Vector2 LineIntersectionPoint(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2) {
		Vector2 da = a2 - a1;
		Vector2 db = b2 - b1;
		float t = ((b1.x - a1.x) * db.y - (b1.y - a1.y) * db.x) / (da.x * db.y - da.y * db.x);
		return a1 + da * t;
	}
}
