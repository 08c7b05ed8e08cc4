/*
 * Keeps an icon over a world point, this object's position plus Offset, on every GUI pass, clamped
 * 12 pixels inside the canvas edges. Depending on useUgui, it either draws the texture with
 * immediate-mode GUI or moves a UI image.
 */
using UnityEngine;
using UnityEngine.UI;

public class bl_OnScreenIcon : MonoBehaviour
{
	public Canvas m_canvas;
	public Texture2D m_icon;
	public Image m_image;
	public Vector3 Offset;
	public Color m_color = new Color(1f,1f,1f,0.9f);
	public bool useUgui = false;

	void OnGUI()
	{					
		if (Camera.main == null) { return; }

		Vector3 target = transform.position + Offset;
		var plane = new Plane(Camera.main.transform.forward, Camera.main.transform.position);       
		// Targets behind the camera plane draw nothing.
		if (plane.GetSide(target) == false) {
			return;
		}
		Vector3 position = Camera.main.WorldToViewportPoint(target);  
		// Viewport y grows upward but GUI y grows downward, hence the flip; viewport (0.5, 0.25)
		// on an 800 by 600 canvas gives (400, 450).
		Vector2 result = new Vector2(position.x * m_canvas.pixelRect.width, m_canvas.pixelRect.height - position.y * m_canvas.pixelRect.height);
		float clampOffset = 12f;
		result.x = Mathf.Clamp(result.x, clampOffset, m_canvas.pixelRect.width - clampOffset);
		result.y = Mathf.Clamp(result.y, clampOffset, m_canvas.pixelRect.height - clampOffset);
		if (!useUgui)
		{
			GUI.color = m_color;
			GUI.DrawTexture(new Rect(result.x - (m_icon.width * 0.5f), result.y - (m_icon.height * 0.5f), m_icon.width, m_icon.height), m_icon);
		}
		else
		{
			Vector2 a = m_image.rectTransform.anchoredPosition;
			a.x = result.x * 0.5f;
			a.y = result.y * 0.5f;
			m_image.rectTransform.anchoredPosition = a;
		}
	}
}
