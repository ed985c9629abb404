/*
 * Limits clicks on a UI Image to its non-transparent pixels by mapping each raycast point from
 * rect space into the sprite's texture and testing that pixel's alpha. The Image is cached in
 * Start, but the sprite is read again on every test, so sprite swaps are followed.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
[AddComponentMenu("UI/Effects/Extensions/RaycastMask")]

public class RaycastMask : MonoBehaviour, ICanvasRaycastFilter

{
	private Image _image;
	private Sprite _sprite;

	private void Start()
	{
		_image = GetComponent<Image>();
	}

	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)

	{
		_sprite = _image.sprite;
		RectTransform r = (RectTransform)transform;
		Vector2 localPositionInRectangle;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, sp,
			eventCamera, out localPositionInRectangle);
		// Moves the origin from the pivot to the rect's bottom-left; with width 200 and pivot 0.5,
		// local x -100 gives p.x 0.
		Vector2 p = new Vector2(localPositionInRectangle.x + r.pivot.x * r.rect.width, localPositionInRectangle.y + r.pivot.y * r.rect.height);


		Rect spriteRect = _sprite.textureRect;
		Rect sizeRect = r.rect;

		int textureX = 0;
		int textureY = 0;

		switch (_image.type)
		{
		// Sliced borders stay unscaled and map one to one from the nearer sprite edge, while the
		// centre stretches; with borders 10, rect width 200 and sprite width 40, p.x 105 gives
		// about spriteRect.x + 20.
		case Image.Type.Sliced:
			Vector4 border = _sprite.border;

			if (p.x < border.x) textureX = Mathf.FloorToInt(spriteRect.x + p.x);
			else if (p.x > sizeRect.width - border.z) textureX = Mathf.FloorToInt(spriteRect.x + spriteRect.width - (sizeRect.width - p.x));
			else textureX = Mathf.FloorToInt(spriteRect.x + border.x + ((p.x - border.x) / (sizeRect.width - border.x - border.z) * (spriteRect.width - border.x - border.z)));

			if (p.y < border.y) textureY = Mathf.FloorToInt(spriteRect.y + p.y);
			else if (p.y > sizeRect.height - border.w) textureY = Mathf.FloorToInt(spriteRect.y + spriteRect.height - (sizeRect.height - p.y));
			else textureY = Mathf.FloorToInt(spriteRect.y + border.y + ((p.y - border.y) / (sizeRect.height - border.y - border.w) * (spriteRect.height - border.y - border.w)));

			break;

		default:
			// Other image types scale proportionally across the whole rect.
			textureX = Mathf.FloorToInt(spriteRect.x + spriteRect.width * p.x / sizeRect.width);
			textureY = Mathf.FloorToInt(spriteRect.y + spriteRect.height * p.y / sizeRect.height);
			break;
		}

		// GetPixel throws on a texture without read access; the filter then removes itself and
		// rejects this raycast.
		try
		{
			return _sprite.texture.GetPixel(textureX, textureY).a > 0;
		}
		catch (UnityException)
		{
			Debug.LogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");
			Destroy(this);
			return false;
		}
	}
}
