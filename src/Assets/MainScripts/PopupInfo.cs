/*
 * Shows a message popup: SetText replaces the text and activates the object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.MainScripts
{
	public class PopupInfo : MonoBehaviour
	{
	    public Text PopupText;
		
		public void SetText(string text)
		{
			PopupText.text = text;

			gameObject.SetActive(true);
		}
	}
}
