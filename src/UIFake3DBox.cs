/*
 * Draws a sprite as a flat box that shows depth: a front face plus a top face and a side face,
 * offset by the ratio of the transform's z scale to its x and y scales. OnUpdate asks for a
 * rebuild only when the world scale has changed, and OnFill records the scale it built for. The
 * top and side faces reuse the sprite's full texture rectangle but darken its color.
 */
using UnityEngine;

#pragma warning disable 0618 // Suppress NGUI obsolete warnings.
[ExecuteInEditMode]
[UnityEngine.AddComponentMenu("Talrora/UI/Fake 3D Box")]
public class UIFake3DBox : UISprite {
	/// <summary>
	/// World scale at the last fill; starting at zero makes the first OnUpdate report a change.
	/// </summary>
	private Vector3 lastLossyScale = Vector3.zero;
   
   [UnityEngine.HideInInspector] private float	topColorScale = 0.6f;	
	[UnityEngine.HideInInspector] private float	sideColorScale = 0.5f;	

	public override bool OnUpdate () {
		if (cachedTransform.lossyScale != lastLossyScale)
			return true;

		return false;
	}

	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) {
		lastLossyScale = cachedTransform.lossyScale;

		Vector2 uv0 = new Vector2(mOuterUV.xMin, mOuterUV.yMin);
		Vector2 uv1 = new Vector2(mOuterUV.xMax, mOuterUV.yMax);
			
		// Add the front face's rectangle.
		verts.Add(new Vector3(1f, 0f, 0f));
		verts.Add(new Vector3(1f, -1f, 0f));
		verts.Add(new Vector3(0f, -1f, 0f));
		verts.Add(new Vector3(0f, 0f, 0f));

		uvs.Add(uv1);
		uvs.Add(new Vector2(uv1.x, uv0.y));
		uvs.Add(uv0);
		uvs.Add(new Vector2(uv0.x, uv1.y));

		cols.Add(color);
		cols.Add(color);
		cols.Add(color);
		cols.Add(color);

		// Depth in face units: e.g. scale (200, 100, 20) gives skewX 0.1 and skewY 0.2, so the
		// back edge shifts 20 world units each way.
		float skewX = cachedTransform.lossyScale.z / cachedTransform.lossyScale.x;
		float skewY = cachedTransform.lossyScale.z / cachedTransform.lossyScale.y;

		// The top face.
		verts.Add(new Vector3(1f - skewX, skewY, 0f));
		verts.Add(new Vector3(1f, 0f, 0f));
		verts.Add(new Vector3(0f, 0f, 0f));
		verts.Add(new Vector3(0f - skewX, skewY, 0f));

		uvs.Add(uv1);
		uvs.Add(new Vector2(uv1.x, uv0.y));
		uvs.Add(uv0);
		uvs.Add(new Vector2(uv0.x, uv1.y));

		// Top face color: RGB scaled by topColorScale (0.6), with alpha kept; e.g. red 1.0 becomes
		// byte 153.
		Color32 color32 = new Color32((byte) Mathf.FloorToInt(color.r * topColorScale * 255f), (byte)Mathf.FloorToInt(color.g * topColorScale * 255f), (byte)Mathf.FloorToInt(color.b * topColorScale * 255f), (byte)Mathf.FloorToInt(color.a * 255f));

		cols.Add(color32);
		cols.Add(color32);
		cols.Add(color32);
		cols.Add(color32);

		// The right side.
		verts.Add(new Vector3(0f, 0f, 0f));
		verts.Add(new Vector3(0f, -1f, 0f));
		verts.Add(new Vector3(0f - skewX, -1f + skewY, 0f));
		verts.Add(new Vector3(0f - skewX, skewY, 0f));

		uvs.Add(uv1);
		uvs.Add(new Vector2(uv1.x, uv0.y));
		uvs.Add(uv0);
		uvs.Add(new Vector2(uv0.x, uv1.y));

		Color32 color32Side = new Color32((byte)Mathf.FloorToInt(color.r * sideColorScale * 255f), (byte)Mathf.FloorToInt(color.g * sideColorScale * 255f), (byte)Mathf.FloorToInt(color.b * sideColorScale * 255f), (byte)Mathf.FloorToInt(color.a * 255f));

		cols.Add(color32Side);
		cols.Add(color32Side);
		cols.Add(color32Side);
		cols.Add(color32Side);
	}
}
