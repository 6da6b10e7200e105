/*
 * Turns an NGUI click into a hit test: the mouse point, converted through gameCamera, must lie
 * strictly inside the target cell's bounds for CandidateClicked to fire.
 */
using UnityEngine;

public class FindInPictureTarget : MonoBehaviour 
{
	public FindInPictureGame game;
	public Transform targetTransform;
	public Camera gameCamera;
	
	void OnClick()
	{
		Vector3 cameraPos = gameCamera.ScreenToWorldPoint(Input.mousePosition);
		Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(targetTransform);
			
		if (cameraPos.x > bounds.min.x && cameraPos.x < bounds.max.x)
		{
			if (cameraPos.y > bounds.min.y  && cameraPos.y < bounds.max.y)
			{
				game.CandidateClicked();
			}
		}
	}
}
