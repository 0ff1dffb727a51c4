/*
 * On click, checks that the LargerScale component on the HitCollider object reports this object's
 * StateName as hit, then stores that name as ChoosenState on the app component looked up in Start
 * and calls ShowManuallyAddFromStates.
 */
using UnityEngine;


public class SelectedState : MonoBehaviour {

	OfferingApp_iPhone myOfferingApp_iPhone;
	
	public string StateName=string.Empty;
	
	// Use this for initialization
	void Start () {
		myOfferingApp_iPhone = (OfferingApp_iPhone) GameObject.Find("OfferingApp_iPhone").GetComponent( typeof(OfferingApp_iPhone) );
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick()
	{
		// Clicks only take effect when whatAmIHitting equals StateName exactly.
		if(GameObject.Find("HitCollider").GetComponent<LargerScale>().whatAmIHitting == StateName){
			Debug.Log("What State did I select: " + StateName);
			myOfferingApp_iPhone.ChoosenState = StateName;
			myOfferingApp_iPhone.ShowManuallyAddFromStates();
		}
	}
}
