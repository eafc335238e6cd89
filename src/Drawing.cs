/*
 * Draws immediate-mode GUI lines by stretching a 1x1 texture. The shorter overloads fill in the
 * content color and a width of 1, and every DrawLine call restores the GUI matrix and color it
 * changed.
 */
using UnityEngine;

public class Drawing {
	public static Texture2D		lineTex;
	
	public static void	DrawLine(Rect rect) { DrawLine( rect, GUI.contentColor, 1.0f); }
	public static void	DrawLine(Rect rect, Color color) { DrawLine( rect, color, 1.0f); }
	public static void	DrawLine(Rect rect, float width) { DrawLine( rect, GUI.contentColor, width); }
	public static void	DrawLine(Rect rect, Color color, float width) { DrawLine( new Vector2(rect.x, rect.y), new Vector2(rect.x + rect.width, rect.y + rect.height), color, width); }
	public static void	DrawLine(Vector2 pointA, Vector2 pointB) { DrawLine( pointA, pointB, GUI.contentColor, 1.0f); }
	public static void	DrawLine(Vector2 pointA, Vector2 pointB, Color color) { DrawLine( pointA, pointB, color, 1.0f); }
	public static void	DrawLine(Vector2 pointA, Vector2 pointB, float width) { DrawLine( pointA, pointB, GUI.contentColor, width); }
	
	public static void	DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width)
	{
		Matrix4x4	matrix = GUI.matrix;

		if (lineTex == null)
			lineTex = new Texture2D(1, 1);

		Color color_ = GUI.color;
		GUI.color = color;

		float	angle = Vector3.Angle(pointB - pointA, Vector2.right);

		// Vector3.Angle is unsigned, so it is negated when B lies above A in GUI space.
		if (pointA.y > pointB.y)
			angle = -angle;
		
		// Scaling makes the unit rectangle as long as the segment and as thick as width; the
		// rotation then turns it about pointA.
		GUIUtility.ScaleAroundPivot(new Vector2((pointB - pointA).magnitude, width), new Vector2(pointA.x, pointA.y + 0.5f));
		GUIUtility.RotateAroundPivot(angle, pointA);
		GUI.DrawTexture(new Rect(pointA.x, pointA.y, 1.0f, 1.0f), lineTex);

		GUI.matrix = matrix;
		GUI.color = color_;
	}
}
