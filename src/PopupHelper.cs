using System.Collections;
using UnityEngine;

public class PopupHelper : MonoBehaviour
{
	private const float AnimationTime = 0.3f;
	private static readonly Vector3 Offscreen = new Vector3(0.0f, -1000.0f, 0.0f);

	public static GameObject LoadPopupPrefabAndReturnIt(string name, Transform parent)
	{
		var popup = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/Popups/" + name));
		popup.transform.parent = parent;
		popup.transform.localPosition = Vector3.zero;
		return popup;
	}

	// In: the node comes in, then the buttons show. Out: the buttons hide, the node goes out, then
	// the popup is destroyed.
	protected IEnumerator AnimatePopUp(bool show, GameObject animatorNode, GameObject buttons)
	{
		if (buttons != null)
		{
			buttons.SetActive(false);
		}
		if (show)
		{
			animatorNode.transform.localPosition = Offscreen;
		}
		TweenPosition.Begin(animatorNode, AnimationTime, show ? Vector3.zero : Offscreen);
		yield return new WaitForSeconds(AnimationTime);
		if (!show)
		{
			Destroy(gameObject);
		}
		else if (buttons != null)
		{
			buttons.SetActive(true);
		}
	}
}
