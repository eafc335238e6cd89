/*
 * While the button stays down after a click on this collider, moves the object with the pointer in
 * a plane at its starting screen depth.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/DragTransform")]
public class DragTransform : MonoBehaviour
{
	protected IEnumerator OnMouseDown()
	{
		Vector3 screenSpace = Camera.main.WorldToScreenPoint(transform.position);
		
		// The offset keeps the grabbed point under the pointer, so the object does not jump to
		// center on it.
		Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
		
		while (Input.GetMouseButton(0))
		{
			Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
			
			Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
			
			transform.position = curPosition;
			
			yield return 1;
		}
	}
}
