/*
 * Death Star piece button whose GameObject name is its piece number: touching shows its first
 * child and raises it among its siblings, clicking broadcasts that number, and untouching reverses
 * both.
 */
using UnityEngine;

public class DeathStarButton : MonoBehaviour
{
	public delegate void DeathStarButtonClickHandler (int mission);
	public static event DeathStarButtonClickHandler deathStarButtonClickHandler;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void OnTouch ()
	{
		gameObject.transform.GetChild (0).gameObject.SetActive (true);

		if (gameObject.name.Equals ("1") != true) {
			gameObject.transform.SetAsLastSibling ();
		}
	}

	public void OnClick ()
	{
		deathStarButtonClickHandler (int.Parse (gameObject.name));
	}

	public void OnUntouch ()
	{
		gameObject.transform.GetChild (0).gameObject.SetActive (false);
		// Restores the sibling order from the name, so the button named 3 returns to sibling index
		// 3.
		gameObject.transform.SetSiblingIndex (int.Parse (gameObject.name));
	}
}
