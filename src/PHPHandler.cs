/*
 * Posts form requests to one server endpoint and turns the text replies into fields and method
 * calls on the OfferingApp_iPhone component. Each public Get/Put method builds a WWWForm and
 * passes it, with a parse method as callback, to the four-argument Request. That overload appends
 * the action and hash fields and starts the Handle coroutine, which waits for the download and
 * hands the reply text to the callback. The parse methods share the dump field and the
 * myOfferingApp_iPhone reference, which Start looks up, so replies can only be applied after Start
 * has run. Most replies use "<br>" for line breaks, '#' to end a record, '|' between fields, and a
 * bare "0" for no data.
 */
using UnityEngine;

using System.Collections;

public class PHPHandler : MonoBehaviour
{	
	/// <summary>
	/// Receives the raw reply body; when null, Handle only checks the reply for an error and drops
	/// it.
	/// </summary>
	public delegate void Callback( string data );

/// <summary>
/// The server sees these by name, since Request writes ""+action into the "action" field. Callers
/// that also add their own "action" string end up posting two action fields, for example
/// "GetChurch" and then "GetChurchInfo".
/// </summary>
public enum RequestType {
		Test = 0,
		Email,
		GetLogin,
		GetChurch,
		PutChurch,
		GetTours,		
		GetNearest,
		ParseNearest,
		GetHome,
		ParseHome,
		PutChurchManual,
		ParseChurchManual,
		PutUser,
		ParsePutUser,
		PutPayment,
		ParsePutPayment,
		PutIPhone,
		ParsePutIPhone,
		GetFund,
		GetFundAndroid,
		GetFundiPhone,
		ParseFundAndroid,
		ParseFundiPhone,
		GetChurchInfo,
		ParseChurchInfo,
		GetScripture,
		PutApp,
		ParsePutApp,
		GetSermon,
		ParseSermon,
		GetGoal,
		ParseGetGoal,
		PutGoal,
		ParsePutGoal,
		GetHistory,
		PutPIN,
		ParsePutPIN,
		GetPIN,
		ParseGetPIN,
		GetEmail,
		ParseGetEmail,
		GetReminder,
		ParseGetReminder,
	}
 
/// <summary>
/// Sent as the "hash" field on every request; Start only logs when it is empty.
/// </summary>
public string hash;

/// <summary>
/// Found by object name in Start; the parse methods write their results into it and call its
/// display methods.
/// </summary>
OfferingApp_iPhone myOfferingApp_iPhone;
	
/// <summary>
/// Cache for Instance; stays null until the "Database" lookup succeeds, so a failed lookup is
/// retried on the next access.
/// </summary>
static PHPHandler instance;
    
    /// <summary>
    /// Looks up the PHPHandler component on the GameObject named "Database" on first use. If no
    /// such object exists, GetComponent is called on null, the exception is logged, and the getter
    /// returns null.
    /// </summary>
    public static PHPHandler Instance
        {
            get
            {
				try{
	                if( instance == null ) {
	                        instance = (PHPHandler) GameObject.Find("Database").GetComponent( typeof(PHPHandler) );
	                }
	                return instance;
				}catch(System.Exception ex){DebugLog.Add(ex);}
				{
					// Runs only after the catch has logged, because the try block always returns;
					// this block gives the failure case its null result.
					return null;
				}
            }
        }	
	
	/// <summary>
	/// Set false when a request with a callback is sent and true when Handle finishes. With several
	/// requests in flight, the first one to finish sets it true.
	/// </summary>
	public bool isDataReady = true;
	public bool isEventDataReady = true;
	
	/// <summary>
	/// Holds the latest reply after the "&lt;br&gt;" replacement; each parse method overwrites it.
	/// </summary>
	private string dump = string.Empty;
	public string baseUrl = "https://donations.example/phphandler.php";

	void Start()
	{
		try{
		DontDestroyOnLoad(this); // on scene reload, don't destroy this object
		
		// These checks only log; the Test request below is still sent.
		if( baseUrl == string.Empty ){
			DebugLog.Add("BaseUrl cannot be null.");
		}
		if( hash == string.Empty ) {
			DebugLog.Add("Hash cannot be null.");
		}
		
		// Sent before myOfferingApp_iPhone is assigned. TestConnection never touches that field,
		// and Handle yields before any callback runs.
		Request(RequestType.Test,TestConnection);
		myOfferingApp_iPhone = (OfferingApp_iPhone) GameObject.Find("OfferingApp_iPhone").GetComponent( typeof(OfferingApp_iPhone) );
		
		Debug.Log("I have started PHPHandler");
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	/// <summary>
	/// Every Request overload and Handle send their failures here; it only logs.
	/// </summary>
	public void DatabaseError(){
		try{
			DebugLog.Add("I got an error");
		}catch{
			DebugLog.Add("Everything is hosed if you get here");
		}
	}
	/// <summary>
	/// Sends only the action and hash fields with no callback, so isDataReady is left unchanged and
	/// the reply is ignored.
	/// </summary>
	public void Request(RequestType action)
	{
		try{
			Request(action,null);
		}catch{
			DatabaseError();
		}
	}
	public void Request(WWWForm form, RequestType action)
	{
		try{
			Request(form,action,null);
		}catch{
			DatabaseError();
		}
	}
	
	/// <summary>
	/// Starts from an empty form, so only the action and hash fields are posted.
	/// </summary>
	public void Request(RequestType action, Callback callback)
	{
		try{
			WWWForm form = new WWWForm();
			Request(form,action,callback);
		}catch{
			DatabaseError();
		}
	}
	
	/// <summary>
	/// The action and hash fields are appended after any fields the caller added. Only requests
	/// that carry a callback clear isDataReady.
	/// </summary>
	public void Request(WWWForm form, RequestType action, Callback callback)
	{
		try{
			if( callback != null) {
				isDataReady = false;
			}
			
			form.AddField ("action", ""+action);
			form.AddField ("hash", hash);
			
			// A WWW built with a form sends a POST and starts at once. The coroutine runs on this
			// MonoBehaviour, which DontDestroyOnLoad keeps alive across scene loads.
			StartCoroutine(Handle(new WWW(baseUrl,form),callback));
		}catch{
			DatabaseError();
		}
	}
	
	public IEnumerator Handle( WWW www, Callback callback )
	{
		// Resumes on a later frame, once the download has finished or failed.
		yield return www;
		
		try{
			// On a transport error the callback is skipped, so the parse method never runs and the
			// app fields keep their old values.
			if( www.error != null && www.error != string.Empty ) {
				DatabaseError();
			} else if( callback != null ) {
				callback( www.text );
				callback = null;
			}
		
			// Both this path and the catch set isDataReady back to true. Exceptions thrown by a
			// parse method, such as a missing field index, land in the catch and go to
			// DatabaseError.
			www.Dispose();
			isDataReady = true;
		}catch{
			DatabaseError();
			isDataReady = true;
		}
	}

	
	// Test to see if the connection to the database was successful
	public void SendTestConnection ()
	{
		try{
			Request(RequestType.Test,TestConnection);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	/// <summary>
	/// Logs success only when the reply is exactly "Test."; any other reply logs nothing.
	/// </summary>
	void TestConnection( string data ) {
		try{
			if( data == "Test." ) {
				DebugLog.Add("Connection Test Successful.");
			}
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}

	
	public void Print (string data)
	{
		try{
			DebugLog.Add(data);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	
	// This is used for generating Church/Services list
	
	public void GetNearest(string l_idUser, string l_lat, string l_long)
	{		
		try{		
			WWWForm form = new WWWForm();
			
			// The user id is read from PlayerPrefs, not from l_idUser; the same holds for GetHome,
			// PutChurchManual, PutPayment, PutIPhone and PutUser.
			form.AddField("iduser", PlayerPrefs.GetString("iduser"));
			form.AddField ("action", "GetNearest");
			form.AddField("lat", l_lat);
			form.AddField("long", l_long);
		
			Request(form,RequestType.GetNearest,ParseNearest);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	/// <summary>
	/// Each record is "id|name". Every record overwrites the same two fields, so the last one wins:
	/// "12|Grace#34|Hope#" splits into {"12|Grace","34|Hope",""} and leaves ID "34", Name "Hope".
	/// </summary>
	void ParseNearest( string data )
	{		
		dump = data.Replace("<br>", "\n");
		DebugLog.Add("Dump ParseNearest: " + dump);
		
		if( dump != "0" ) {
			string[] inputs = dump.Split(new char[]{'#'});
			
			// Stops one short because the reply's trailing '#' leaves an empty last element. A
			// record without a trailing '#' is skipped.
			for (int i = 0; i < inputs.Length - 1; i++)
			{			
				string[] values = inputs[i].Split(new char[]{'|'});
				myOfferingApp_iPhone.Church_Closest_ID = values[0];
				myOfferingApp_iPhone.Church_Closest_Name = values[1];
				
			}
		}
	}
	
	public void GetHome(string l_idUser, string l_lat, string l_long)
	{
		try{		
			WWWForm form = new WWWForm();
			
			
			form.AddField("iduser", PlayerPrefs.GetString("iduser"));
			form.AddField ("action", "GetHome");
			form.AddField("lat", l_lat);
			form.AddField("long", l_long);

			Request(form,RequestType.GetHome,ParseHome);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	void ParseHome( string data )
	{		
		dump = data.Replace("<br>", "\n");
		DebugLog.Add("Dump ParseHome: " + dump);
		
		if( dump != "0" ) {
			string[] inputs = dump.Split(new char[]{'#'});
			
			for (int i = 0; i < inputs.Length - 1; i++)
			{			
				string[] values = inputs[i].Split(new char[]{'|'});
				myOfferingApp_iPhone.Church_Home_ID = values[0];
				myOfferingApp_iPhone.Church_Home_Name = values[1];

			}
		}
		// Set even when the reply is "0", so the app learns that the lookup finished.
		myOfferingApp_iPhone.isGathered = true;
		
	}


	public void GetChurchInfo(string Church_ID)
	{
		try{		
			WWWForm form = new WWWForm();
			
			form.AddField("idchurch", Church_ID);
			form.AddField ("action", "GetChurch");
			
			Request(form,RequestType.GetChurchInfo,ParseChurchInfo);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	void ParseChurchInfo( string data )
	{		
		dump = data.Replace("<br>", "\n");
        DebugLog.Add("Dump ParseChurchInfo: " + dump);
		// Lets a single record sent without a '#' terminator survive the Length - 1 loop:
		// "A|B|..." splits into {"A|B|...", ""}.
		dump += "#";
		if( dump != "0" ) {
			string[] inputs = dump.Split(new char[]{'#'});
			
			for (int i = 0; i < inputs.Length - 1; i++)
			{			
				// Uses fields 0, 2, 6 and 13, so each record needs at least 14 '|'-separated
				// fields.
				string[] values = inputs[i].Split(new char[]{'|'});
				myOfferingApp_iPhone.Church_Name = values[0];
				myOfferingApp_iPhone.Church_Address = values[2];
				myOfferingApp_iPhone.Church_Phone = values[6];
				myOfferingApp_iPhone.Church_CityState = values[13];
				
			}
		}
		myOfferingApp_iPhone.isGathered = true;
		myOfferingApp_iPhone.ShowChurchInfo();
	}
	
	public void GetScripture(string Church_ID)
	{
		try{		
			WWWForm form = new WWWForm();
			
			form.AddField("idchurch", Church_ID);
			form.AddField ("action", "GetScripture");
			
			Request(form,RequestType.GetScripture,ParseScripture);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	void ParseScripture( string data )
	{		
		dump = data.Replace("<br>", "\n");
        DebugLog.Add("Dump ParseScripture: " + dump);
		
		if( dump != "0" ) {
			string[] values = dump.Split(new char[]{'|'});
			//PHP Headline|PHP Spiritual Food|PHP Header|PHP Text|PHP ScriptureHeader|PHP ScriptureText
		
			
			Debug.Log("+++++++++++++++++++++++++++++++++++++++++++++++aRecord: " + values[0]);
			
			// This marker in the first field fills all three text slots with the marker and blanks
			// the headers.
			if(values[0] == "Feature Not Utilized"){
				myOfferingApp_iPhone.Scripture_1_Header = string.Empty;
				myOfferingApp_iPhone.Scripture_1_Text = "Feature Not Utilized";
				myOfferingApp_iPhone.Scripture_2_Header = string.Empty;
				myOfferingApp_iPhone.Scripture_2_Text = "Feature Not Utilized";
				myOfferingApp_iPhone.Scripture_3_Header = string.Empty;
				myOfferingApp_iPhone.Scripture_3_Text = "Feature Not Utilized";
				}else{
					// The length guards let a short reply blank the missing slots. For example,
					// "H1|T1|H2" fills Scripture_1 and Scripture_2_Header and leaves the rest
					// empty.
					myOfferingApp_iPhone.Scripture_1_Header = values.Length >= 1 && values[0] != null ? values[0] : string.Empty;
					myOfferingApp_iPhone.Scripture_1_Text = values.Length >= 2 && values[1] != null ? values[1] : string.Empty;
					myOfferingApp_iPhone.Scripture_2_Header = values.Length >= 3 && values[2] != null ? values[2] : string.Empty;
					myOfferingApp_iPhone.Scripture_2_Text = values.Length >= 4 && values[3] != null ? values[3] : string.Empty;
					myOfferingApp_iPhone.Scripture_3_Header = values.Length >= 5 && values[4] != null ? values[4] : string.Empty;
					myOfferingApp_iPhone.Scripture_3_Text = values.Length >= 6 && values[5] != null ? values[5] : string.Empty;			
				}
		}
		// Called even for a "0" reply; the slots then keep their previous values.
		myOfferingApp_iPhone.ShowScripture();
	}
	
	public void GetSermon(string Church_ID)
	{
		Debug.Log("Church_ID: " + Church_ID);
		try{
			WWWForm form = new WWWForm();
			
			form.AddField("idchurch", Church_ID);
			form.AddField ("action", "GetSermon");
			
			Request(form,RequestType.GetSermon,ParseSermon);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	void ParseSermon( string data )
	{		
		dump = data.Replace("<br>", "\n");
        DebugLog.Add("Dump ParseSermon: " + dump);
		
		if( dump != "0" ) {
			string[] inputs = dump.Split(new char[]{'#'});
			
			// Each '#' record is "text|header", the reverse of the slot names. "Faith|John
			// 3#Hope|Rom 5#" gives slot 1 header "John 3", text "Faith"; slot 2 header "Rom 5",
			// text "Hope"; slot 3 gets the empty third element, so both are empty.
			string[] values0 = inputs[0].Split(new char[]{'|'});
			myOfferingApp_iPhone.Scripture_1_Header = values0.Length >= 2 && values0[1] != null ? values0[1] : string.Empty;
			myOfferingApp_iPhone.Scripture_1_Text = values0.Length >= 1 && values0[0] != null ? values0[0] : string.Empty;
			
			// A missing record becomes an empty string, which Split turns into {""}, so the text
			// slot is blanked and the header guard fails.
			string[] values1 = (inputs.Length >= 2 ? inputs[1] : string.Empty).Split(new char[]{'|'});
			myOfferingApp_iPhone.Scripture_2_Header = values1.Length >= 2 && values1[1] != null ? values1[1] : string.Empty;
			myOfferingApp_iPhone.Scripture_2_Text = values1.Length >= 1 && values1[0] != null ? values1[0] : string.Empty;
			
			string[] values2 = (inputs.Length >= 3 ? inputs[2] : string.Empty).Split(new char[]{'|'});
			myOfferingApp_iPhone.Scripture_3_Header = values2.Length >= 2 && values2[1] != null ? values2[1] : string.Empty;
			myOfferingApp_iPhone.Scripture_3_Text = values2.Length >= 1 && values2[0] != null ? values2[0] : string.Empty;
		}
		myOfferingApp_iPhone.ShowScripture();
	}
	
	public void GetGoal(string userid)
	{
		try{		
			WWWForm form = new WWWForm();
			
			form.AddField("iduser", userid);
			form.AddField ("action", "GetGoal");
			
			Request(form,RequestType.GetGoal,ParseGetGoal);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	void ParseGetGoal( string data )
	{	
		dump = data.Replace("<br>", "\n");
		DebugLog.Add("******************************Dump ParseGetGoal: " + dump);
		
		if( dump != "0" ) {
			string[] values = dump.Split(new char[]{'|'});
			
			myOfferingApp_iPhone.AnnualGoal = values[0];
			myOfferingApp_iPhone.AnnualGoalCurrent = values[1];
			Debug.Log("MyPercent: " + values[2]);
			// The third field carries the percentage with the record's trailing '#', which is
			// removed before float.Parse.
			float tmpPercent = float.Parse(values[2].Replace("#",System.String.Empty));
			// Maps the percentage onto the thermometer height, 50 at 0%: for example, 40 gives 40
			// * 2.5 + 50 = 150, and 100 gives 300.
			float tmpThermometerYSize = tmpPercent * 2.5f + 50f;
			myOfferingApp_iPhone.thermometerYSize = tmpThermometerYSize;
			myOfferingApp_iPhone.UpdateGivingGoal();
		}
	}
	
	public void GetHistory(string userid)
	{
		try{		
			WWWForm form = new WWWForm();
			
			form.AddField("iduser", userid);
			form.AddField ("action", "GetHistory");
			
			Request(form,RequestType.GetHistory,ParseGetHistory);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	void ParseGetHistory( string data )
	{
		dump = data.Replace("<br>", "\n");
		DebugLog.Add("Dump ParseGetHistory: " + dump);
		
		if( dump != "0" ) {
			string[] inputs = dump.Split(new char[]{'#'});
			// Unlike the other parsers, this loop includes the last element. Record i fills row i
			// of the Col_ label arrays, so those arrays need at least as many rows as elements.
			for (int i = 0; i < inputs.Length; i++)
			{
				string[] values = inputs[i].Split(new char[]{'|'});
				
				// The record layout is church|fund|amount|date, written to the columns out of
				// order.
				myOfferingApp_iPhone.Col_Date[i].text = values[3];
				myOfferingApp_iPhone.Col_ChurchName[i].text = values[0];
				myOfferingApp_iPhone.Col_Fund[i].text = values[1];
				myOfferingApp_iPhone.Col_Amount[i].text = values[2];
				
			}
			myOfferingApp_iPhone.GivingHistory = dump;
			
			// Goal data is only refreshed after history arrives, and only when the reply is not
			// "0".
			GetGoal(PlayerPrefs.GetString("iduser"));
		}
		
	}
	
	public void PutPIN(string email, string pin)
	{
		try{		
			WWWForm form = new WWWForm();
			
			form.AddField("email", email);
			form.AddField("pin", pin);
			form.AddField ("action", "PutPIN");
			
			Request(form,RequestType.PutPIN,ParsePutPIN);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	void ParsePutPIN( string data )
	{
		dump = data.Replace("<br>", "\n");
		DebugLog.Add("Dump ParsePutPIN: " + dump);
		
		if( dump != "0" ) {
			string[] inputs = dump.Split(new char[]{'|'});
			// A first field of "0" means failure and the second field is the message. Otherwise
			// the second field, with '#' removed, goes to the success path: "1|42#" passes "42".
			if(inputs[0]=="0"){
				myOfferingApp_iPhone.CreatedNewUserUnSuccessful(inputs[1]);
			}else{
				myOfferingApp_iPhone.CreatedNewUserSuccessful(inputs[1].Replace("#",System.String.Empty));			
			}
		}
	}
	
	public void GetPIN(string email, string pin)
	{
		Debug.Log("GetPIN");
		try{		
			WWWForm form = new WWWForm();
			
			form.AddField("email", email);
			form.AddField("pin", pin);
			form.AddField ("action", "GetPIN");
			
			Request(form,RequestType.GetPIN,ParseGetPIN);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	void ParseGetPIN( string data )
	{
		dump = data.Replace("<br>", "\n");
		DebugLog.Add("Dump ParseGetPIN: " + dump);
		
		if( dump != "0" ) {
			string[] inputs = dump.Split(new char[]{'|'});
			// Failure is detected only by this exact text, including the '#'. Any other reply is
			// treated as a sign-in, with '#' stripped from its first field.
			if(inputs[0]=="Invalid Email/PIN combination#"){
				myOfferingApp_iPhone.SignInUnSuccessful(inputs[0].Replace("#",System.String.Empty));
			}else{
				myOfferingApp_iPhone.SignInSuccessful(inputs[0].Replace("#",System.String.Empty));
			}

		}
	}
	public void GetEmail(string email)
	{
		Debug.Log("GetEmail");
		try{		
			WWWForm form = new WWWForm();
			
			form.AddField("email", email);
			form.AddField ("action", "GetEmail");
			
			Request(form,RequestType.GetEmail,ParseGetEmail);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	void ParseGetEmail( string data )
	{
		dump = data.Replace("<br>", "\n");
		DebugLog.Add("Dump ParseGetEmail: " + dump);
		
		if( dump != "0" ) {
			string[] inputs = dump.Split(new char[]{'|'});
			// Only this exact text counts as a taken address, and it is shown in bracketed red
			// colour markup. Any other non-"0" reply continues to NewUser.
			if(inputs[0]=="Email address is already in use#"){
				myOfferingApp_iPhone.NewUserCheckEmailUnSuccessful("[FF0000]Email address is already in use[-]");
			}else{
			
				myOfferingApp_iPhone.NewUser();
			}
		}
	}
	
	public void GetReminder(string email)
	{
		Debug.Log("GetReminder");
		try{		
			WWWForm form = new WWWForm();
						
			form.AddField("email", email);
			form.AddField ("action", "GetReminder");
			
			Request(form,RequestType.GetReminder,ParseGetReminder);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	void ParseGetReminder( string data )
	{
		dump = data.Replace("<br>", "\n");
		DebugLog.Add("Dump ParseGetReminder: " + dump);
		
		if( dump != "0" ) {
			string[] inputs = dump.Split(new char[]{'|'});
			// Whatever message the server returns is shown through the same message method used by
			// the email check.
			myOfferingApp_iPhone.NewUserCheckEmailUnSuccessful(inputs[0].Replace("#",System.String.Empty));
		}
	}
	
	public void PutGoal(string userid, string goal)
	{
		Debug.Log("PutGoal");
		try{		
			WWWForm form = new WWWForm();
			Debug.Log("userid: " + userid);
			Debug.Log("goal: " + goal);
			form.AddField("iduser", userid);
			form.AddField("mygoal", goal);
			form.AddField ("action", "PutGoal");
			
			Request(form,RequestType.PutGoal,ParsePutGoal);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	void ParsePutGoal( string data )
	{
		dump = data.Replace("<br>", "\n");
		DebugLog.Add("Dump ParsePutGoal: " + dump);
		
		if( dump != "0" ) {
			string[] inputs = dump.Split(new char[]{'|'});
			
			myOfferingApp_iPhone.AnnualGoal = inputs[0];
			myOfferingApp_iPhone.AnnualGoalCurrent = inputs[1];
			// Current divided by goal, as a percentage clamped to 0–100. Goal 1000 and current 250
			// give 25, so the height is 25 * 2.5 + 50 = 112.5. A zero goal with a positive current
			// divides to infinity and clamps to 100.
			float myPercent = (float.Parse(inputs[1])/float.Parse(inputs[0]))*100f;
			if(myPercent<0) myPercent=0;
			if(myPercent>100) myPercent=100;
			float tmpThermometerYSize = myPercent * 2.5f + 50f;
			myOfferingApp_iPhone.thermometerYSize = tmpThermometerYSize;
			
			
			myOfferingApp_iPhone.UpdateGivingGoal();
		}
	}
	
	public void PutChurchManual(string iduser, string state, string city, string name, string lat, string longitude)
	{
		try{		
			WWWForm form = new WWWForm();
			

			Debug.Log("city: " + city);
			Debug.Log("state: " + state);
			Debug.Log("name: " + name);
			form.AddField("iduser", PlayerPrefs.GetString("iduser"));
			form.AddField("action", "PutChurchManual");
			
			form.AddField("state", state);
			form.AddField("city", city);
			form.AddField("name", name);
			form.AddField("lat", lat);
			form.AddField("long", longitude);
			
		
			Request(form, RequestType.PutChurchManual, ParseChurchManual);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	void ParseChurchManual( string data )
	{
		dump = data.Replace("<br>", "\n");
		DebugLog.Add("Dump ParseChurchManual: " + dump);
		
		if( dump != "0" ) {
			string[] inputs = dump.Split(new char[]{'#'});
			for (int i = 0; i < inputs.Length - 1; i++)
			{
				string[] values = inputs[i].Split(new char[]{'|'});
				// A first field of "0" means the server found no match.
				if(values[0]!="0"){
					myOfferingApp_iPhone.Church_ID=values[0];
					myOfferingApp_iPhone.Church_Name=values[1];
					myOfferingApp_iPhone.Church_Address=values[2];
					myOfferingApp_iPhone.Church_CityState=values[3];
					myOfferingApp_iPhone.ManualChurchResult = values[1];
					myOfferingApp_iPhone.Church_Phone=values[4];
					
					// Called once per record and once more after the loop, so the app is notified
					// at least once even for a "0" reply.
					myOfferingApp_iPhone.ManualChurchResultInfo();
				}else{
					myOfferingApp_iPhone.ManualChurchResult = "Church Not Found";
					myOfferingApp_iPhone.ManualChurchResultInfo();
				}
			}
		}
		myOfferingApp_iPhone.ManualChurchResultInfo();
	}
	
	public void PutPayment(string iduser, string namefirst, string namelast, string email, string phone, string address, string address1, string datebirth, string cc, string cvn, string cctype, string dateexpiration, string zip, string idchurch, string strChurchName, string strEmail, string strAmount, string fundname, string l_lat, string l_long,int l_Random,int l_ScreenWidth,int l_ScreenHeight)
	{
		try{		
			WWWForm form = new WWWForm();
			
			// iduser, strChurchName and strEmail are accepted as parameters, but only the
			// PlayerPrefs user id is posted.
			form.AddField("iduser", PlayerPrefs.GetString("iduser"));
			form.AddField("action", "PutPayment");
			form.AddField("namefirst", namefirst);
			form.AddField ("namelast", namelast);
			form.AddField ("email", email);
			form.AddField ("phone", phone);
			form.AddField ("address", address);
			form.AddField ("address2", address1);
			form.AddField ("datebirth", datebirth);
			form.AddField ("cc", cc);
			form.AddField ("cvn", cvn);
			form.AddField ("cctype", cctype);
			form.AddField ("dateexpiration", dateexpiration);
			form.AddField ("idchurch", idchurch);
			form.AddField ("zipcode", zip);
			form.AddField ("lat", l_lat);
			form.AddField ("long", l_long);
			form.AddField("fundname",fundname);
			form.AddField ("amount", strAmount);
			// The int overload of AddField posts these values as text.
			form.AddField ("random", l_Random);
			form.AddField ("screenwidth",l_ScreenWidth);
			form.AddField ("screenheight",l_ScreenHeight);
		
			Request(form, RequestType.PutPayment, ParsePutPayment);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	
	/// <summary>
	/// Only logs the reply; nothing in the app is updated.
	/// </summary>
	void ParsePutPayment( string data )
	{
		dump = data.Replace("<br>", "\n");
		DebugLog.Add("Dump ParsePutPayment: " + dump);
	}
	
	public void PutIPhone(int l_ScreenWidth,int l_ScreenHeight,string idchurch, string l_lat, string l_long, int l_Random, string iduser)
	{
		try{		
			WWWForm form = new WWWForm();
			
			form.AddField("action", "PutIPhone");
			form.AddField("idchurch", idchurch);
			form.AddField("iduser",PlayerPrefs.GetString("iduser"));
			form.AddField ("lat", l_lat);
			form.AddField ("long", l_long);
			form.AddField ("random", l_Random);
			form.AddField ("screenwidth",l_ScreenWidth);
			form.AddField ("screenheight",l_ScreenHeight);
		
			Request(form, RequestType.PutIPhone, ParsePutIPhone);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	void ParsePutIPhone( string data )
	{

		dump = data.Replace("<br>", "\n");
		DebugLog.Add("Dump ParsePutIPhone: " + dump);
		
		// This call marks failure with "0#" rather than "0".
		if( dump != "0#" ) {
			string[] inputs = dump.Split(new char[]{'#'});
			// The first record is parsed as a 16-bit integer (-32768..32767). For example, "517#"
			// sets OfferingID to 517. Non-numeric text throws into Handle's catch, and then
			// DonateNow is not called.
			myOfferingApp_iPhone.OfferingID = System.Convert.ToInt16(inputs[0]);
			myOfferingApp_iPhone.DonateNow();
		}
	}
	public void PutUser(string iduser, string namefirst, string namelast, string email, string phone, string address, string address1, string datebirth, string cc, string cvn, string cctype, string dateexpiration, string zip, string idchurch)
	{
		try{		
			WWWForm form = new WWWForm();
			
			form.AddField("iduser", PlayerPrefs.GetString("iduser"));
			form.AddField("action", "PutUser");
			form.AddField("namefirst", namefirst);
			form.AddField ("namelast", namelast);
			form.AddField ("email", email);
			form.AddField ("phone", phone);
			form.AddField ("address", address);
			form.AddField ("address2", address1);
			form.AddField ("datebirth", datebirth);
			form.AddField ("cc", cc);
			form.AddField ("cvn", cvn);
			form.AddField ("cctype", cctype);
			form.AddField ("dateexpiration", dateexpiration);
			form.AddField ("idchurch", idchurch);
			form.AddField ("zipcode", zip);
		
			Request(form, RequestType.PutUser, ParsePutUser);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	void ParsePutUser( string data )
	{
		dump = data.Replace("<br>", "\n");
		DebugLog.Add("Dump ParsePutUser: " + dump);
		
		if( dump != "0" ) {
			// The first record is only logged; nothing is stored.
			string[] inputs = dump.Split(new char[]{'#'});
			Debug.Log("myOfferingApp_iPhone.idUser: " + inputs[0]);
		}
	}
	
	public void PutApp()
	{
		try{		
			WWWForm form = new WWWForm();
			
			form.AddField("action", "PutApp");
			// Registers the app with OS tag "android"; the server answers with a user id.
			form.AddField("appOS", "android");
			form.AddField ("appOS", "android");

			Request(form, RequestType.PutApp, ParsePutApp);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	void ParsePutApp( string data )
	{
		dump = data.Replace("<br>", "\n");
		DebugLog.Add("Dump ParsePutUser: " + dump);
		
		if( dump != "0" ) {
			string[] inputs = dump.Split(new char[]{'#'});
			Debug.Log("myOfferingApp_iPhone.idUser: " + inputs[0]);
			// Stores the returned id under "iduser", the PlayerPrefs key that the user-based
			// requests post. For example, "88#" stores "88".
			PlayerPrefs.SetString("iduser", inputs[0]);
		}
	}
	
	
	public void GetFundiPhone(string l_idChurch)
	{
		try{		
			WWWForm form = new WWWForm();
			
			form.AddField ("idchurch", l_idChurch);
			// Both fund calls post the same "GetFund" action and differ only in the RequestType
			// name and the parser used.
			form.AddField ("action", "GetFund");
			
			Request(form,RequestType.GetFundiPhone,ParseFundiPhone);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	public void GetFundAndroid(string l_idChurch)
	{
		Debug.Log("GetFundAndroid l_idChurch:" + l_idChurch);
		try{		
			WWWForm form = new WWWForm();
			
			form.AddField ("idchurch", l_idChurch);
			form.AddField ("action", "GetFund");
			
			Request(form,RequestType.GetFund,ParseFundAndroid);
		}catch(System.Exception ex){DebugLog.Add(ex);}
	}
	/// <summary>
	/// Rebuilds Funds from field 1 of each record: "3|General#5|Building#" gives
	/// ["General","Building"]. A "0" reply leaves the previous list in place, because Clear is
	/// skipped.
	/// </summary>
	void ParseFundiPhone( string data )
	{
		dump = data.Replace("<br>", "\n");
		DebugLog.Add("Dump ParseFund: " + dump);
		
		if( dump != "0" ) {
			string[] inputs = dump.Split(new char[]{'#'});
			myOfferingApp_iPhone.Funds.Clear();
			for (int i = 0; i < inputs.Length - 1; i++)
			{
				myOfferingApp_iPhone.Funds.Add(inputs[i].Split(new char[]{'|'})[1]);
			}
		}
	}
	
	
	/// <summary>
	/// Parses exactly as ParseFundiPhone does, but logs under its own label.
	/// </summary>
	void ParseFundAndroid( string data )
	{
		dump = data.Replace("<br>", "\n");
		DebugLog.Add("Dump ParseFundAndroid: " + dump);
		
		if( dump != "0" ) {
			string[] inputs = dump.Split(new char[]{'#'});
			myOfferingApp_iPhone.Funds.Clear();
			for (int i = 0; i < inputs.Length - 1; i++)
			{
				myOfferingApp_iPhone.Funds.Add(inputs[i].Split(new char[]{'|'})[1]);
			}
		}
	}
}
