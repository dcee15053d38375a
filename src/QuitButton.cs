/*
 * Closes the application when the button on this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitButton : MonoBehaviour
{
	private void Start()
	{
		GetComponent<Button>().onClick.AddListener(Application.Quit);
	}
}
