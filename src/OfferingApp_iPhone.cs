/*
 * Holds the church, scripture, giving-goal and offering values as public fields, and turns each
 * screen into one console line built from them. Each Show and Update method only reads the fields,
 * so whatever fills them must do so before calling. The success callbacks for a new user and for
 * sign-in also save the returned user id in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class OfferingApp_iPhone : MonoBehaviour {

	public string Church_ID, Church_Name, Church_Address, Church_Phone, Church_CityState;
	public string Church_Closest_ID, Church_Closest_Name, Church_Home_ID, Church_Home_Name;
	public string Scripture_1_Header, Scripture_1_Text, Scripture_2_Header, Scripture_2_Text, Scripture_3_Header, Scripture_3_Text;
	public string AnnualGoal, AnnualGoalCurrent, GivingHistory, ManualChurchResult, ChoosenState;
	public bool isGathered;
	public float thermometerYSize;
	public int OfferingID;
	/// <summary>
	/// Scene.Build gives each of these arrays ten labels, rows 1 to 10, named after the column,
	/// such as "Date 3".
	/// </summary>
	public UILabel[] Col_Date, Col_ChurchName, Col_Fund, Col_Amount;
	/// <summary>
	/// Starts as an empty list rather than null, so funds can be added without creating it first.
	/// </summary>
	public List<string> Funds = new List<string>();
	
	// Each screen shows its values on the console
	public void ShowChurchInfo()
	{
		// A field that was never set is null, and string concatenation turns null into empty text,
		// so the line still prints.
		Debug.Log("Church info: " + Church_Name + ", " + Church_Address + ", " + Church_CityState + ", " + Church_Phone);
	}
	
	public void ShowScripture()
	{
		Debug.Log("Scripture: " + Scripture_1_Header + ": " + Scripture_1_Text + " / " + Scripture_2_Header + ": " + Scripture_2_Text + " / " + Scripture_3_Header + ": " + Scripture_3_Text);
	}
	
	public void UpdateGivingGoal()
	{
		Debug.Log("Giving goal: " + AnnualGoalCurrent + " of " + AnnualGoal + ", thermometer " + thermometerYSize);
	}
	
	public void ManualChurchResultInfo()
	{
		Debug.Log("Manual church: " + ManualChurchResult);
	}
	
	public void ShowManuallyAddFromStates()
	{
		Debug.Log("Add a church in: " + ChoosenState);
	}
	
	public void NewUser()
	{
		Debug.Log("New user: the email is free, choose a PIN");
	}
	
	public void NewUserCheckEmailUnSuccessful(string msg)
	{
		Debug.Log("Email: " + msg);
	}
	
	public void CreatedNewUserUnSuccessful(string msg)
	{
		Debug.Log("New user not created: " + msg);
	}
	
	public void CreatedNewUserSuccessful(string iduser)
	{
		// Both success callbacks write the same "iduser" key, so the latest sign-in or sign-up
		// replaces any earlier id.
		PlayerPrefs.SetString("iduser", iduser);
		Debug.Log("New user created: " + iduser);
	}
	
	public void SignInUnSuccessful(string msg)
	{
		Debug.Log("Sign in failed: " + msg);
	}
	
	public void SignInSuccessful(string iduser)
	{
		PlayerPrefs.SetString("iduser", iduser);
		Debug.Log("Signed in: " + iduser);
	}
	
	public void DonateNow()
	{
		Debug.Log("Donate now, offering: " + OfferingID);
	}
}
