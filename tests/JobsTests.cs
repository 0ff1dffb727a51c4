/*
 * Tests the app's scripts end to end against an in-process donations server, with the console
 * output of `Debug.Log` and `UILabel` standing in for the screen. The static constructor builds
 * the server and scene once. Each test then calls `PHPHandler` methods or feeds `Scene.Input`
 * lines, and checks the fields of `OfferingApp_iPhone`, the values in `PlayerPrefs`, or the text
 * captured by `Shown`. The tests share the server's records, `PlayerPrefs` and the scene, so each
 * test registers its own user by email instead of resetting them.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// One scene and one server for the whole run, as in one session of the app; the tests of this class
// run in one sequence, each with its own users.
public class JobsTests
{
	/// <summary>
	/// Console output of the scene's start-up, captured once so that `StartTestsTheConnection` can
	/// check it after the fact.
	/// </summary>
	static readonly string Started;

	static JobsTests()
	{
		int port = FreePort();
		DonationsServer.Start(port);
		// `Scene.Build` sends `Start` to the scripts; their console output is kept here rather
		// than being lost to the test runner's output.
		Started = Shown(() => Scene.Build("http://127.0.0.1:" + port + "/phphandler.php"));
	}

	static PHPHandler Php => PHPHandler.Instance;
	/// <summary>
	/// Looked up by name on each use, so it always reads the one script that `Scene.Build` added.
	/// </summary>
	static OfferingApp_iPhone App => GameObject.Find("OfferingApp_iPhone").GetComponent<OfferingApp_iPhone>();

	// What the action writes to the console, the stand-in for the screen
	static string Shown(Action action)
	{
		// Swaps the process's console writer; `Debug.Log`, and through it `UILabel.text`, write to
		// `Console`, so everything they print lands in `shown`.
		TextWriter console = Console.Out;
		StringWriter shown = new StringWriter();
		Console.SetOut(shown);
		try
		{
			action();
		}
		finally
		{
			// Restored in `finally`, so an action that throws does not leave later tests' output
			// captured.
			Console.SetOut(console);
		}
		return shown.ToString();
	}

	static int FreePort()
	{
		// Binding port 0 lets the OS pick a free loopback port; the listener is stopped so the
		// port can be bound by the server or left idle.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	static string NewUser(string email)
	{
		// Relies on `PutPIN` leaving the new user's id in `PlayerPrefs` under `iduser`; later
		// calls take the current user from there.
		Php.PutPIN(email, "1234");
		return PlayerPrefs.GetString("iduser");
	}

	static void Pay(string idchurch, string fund, string amount)
	{
		// Only the church, fund and amount vary; the card and contact fields are fixed. The server
		// declines the payment unless `AcceptPayments` is set.
		Php.PutPayment("", "Ann", "Lee", "ann@example.org", "555-0100", "1 Main St", "", "1980-01-01", "4111111111111111", "123", "visa", "12/30", "78701", idchurch, "", "", amount, fund, "", "", 1, 320, 480);
	}

	[Fact]
	public void StartTestsTheConnection()
	{
		Assert.Contains("Connection Test Successful.", Started);
	}

	[Fact]
	public void PutAppKeepsTheNewUser()
	{
		// Cleared first, so the match below can only pass if `PutApp` stored a fresh numeric id.
		PlayerPrefs.SetString("iduser", "");
		Php.PutApp();
		Assert.Matches("^[0-9]+$", PlayerPrefs.GetString("iduser"));
	}

	[Fact]
	public void NewUserIsCreatedWithAFreeEmailOnly()
	{
		Assert.Contains("New user: the email is free", Shown(() => Php.GetEmail("new@example.org")));
		PlayerPrefs.SetString("iduser", "");
		Php.PutPIN("new@example.org", "1234");
		Assert.Matches("^[0-9]+$", PlayerPrefs.GetString("iduser"));
		Assert.Contains("Email: [FF0000]Email address is already in use", Shown(() => Php.GetEmail("new@example.org")));
		Assert.Contains("New user not created: Email address is already in use", Shown(() => Php.PutPIN("new@example.org", "9999")));
	}

	[Fact]
	public void SignInTakesTheRightPinOnly()
	{
		string iduser = NewUser("signin@example.org");
		PlayerPrefs.SetString("iduser", "");
		Php.GetPIN("signin@example.org", "1234");
		Assert.Equal(iduser, PlayerPrefs.GetString("iduser"));
		// The same email with a wrong PIN fails on the server's PIN comparison.
		Assert.Contains("Sign in failed: Invalid Email/PIN combination", Shown(() => Php.GetPIN("signin@example.org", "4321")));
	}

	[Fact]
	public void ReminderIsSentToAKnownEmailOnly()
	{
		NewUser("remind@example.org");
		Assert.Contains("Email: Your PIN has been sent to remind@example.org", Shown(() => Php.GetReminder("remind@example.org")));
		Assert.Contains("Email: Email address not found", Shown(() => Php.GetReminder("nobody@example.org")));
	}

	[Fact]
	public void ProfileSetsTheHomeChurch()
	{
		NewUser("home@example.org");
		// The last argument, "2", is expected to become the home church; the server's `PutUser`
		// copies every posted field onto the user record.
		Php.PutUser("", "Ann", "Lee", "home@example.org", "555-0100", "1 Main St", "", "1980-01-01", "", "", "", "", "77002", "2");
		Php.GetHome("", "", "");
		Assert.Equal("2", App.Church_Home_ID);
		Assert.Equal("Grace Community Church", App.Church_Home_Name);
	}

	[Fact]
	public void NearestChurchIsFound()
	{
		// The server picks the church with the smallest squared distance in latitude and
		// longitude.
		Php.GetNearest("", "40.0", "-83.0");
		Assert.Equal("3", App.Church_Closest_ID);
		Assert.Equal("St. Paul Methodist Church", App.Church_Closest_Name);
	}

	[Fact]
	public void ChurchInfoIsShown()
	{
		Php.GetChurchInfo("1");
		Assert.Equal(new[] { "First Baptist Church", "100 Congress Ave", "512-555-0100", "Austin, TX" }, new[] { App.Church_Name, App.Church_Address, App.Church_Phone, App.Church_CityState });
	}

	[Fact]
	public void ScriptureAndSermonAreShown()
	{
		Php.GetScripture("1");
		Assert.Equal(new[] { "Giving", "2 Corinthians 9:7", "Love", "1 Corinthians 13:4" }, new[] { App.Scripture_1_Header, App.Scripture_1_Text, App.Scripture_3_Header, App.Scripture_3_Text });
		Php.GetScripture("3");
		// Church 3 has no scripture record, so the server answers "Feature Not Utilized" and the
		// app is expected to show it as the second text with an empty header.
		Assert.Equal(new[] { "", "Feature Not Utilized" }, new[] { App.Scripture_2_Header, App.Scripture_2_Text });
		Assert.Contains("Scripture: Week 1: The cheerful giver / Week 2: Sowing and reaping / Week 3: Treasures in heaven", Shown(() => Php.GetSermon("1")));
		// a church with two sermons: the third pair is left empty
		Assert.Contains("Scripture: Week 1: Loaves and fishes / Week 2: The good steward / : ", Shown(() => Php.GetSermon("3")));
	}

	[Fact]
	public void FundsOfAChurchAreListed()
	{
		Php.GetFundiPhone("1");
		Assert.Equal(new[] { "General Fund", "Building Fund" }, App.Funds);
		Php.GetFundAndroid("2");
		Assert.Equal(new[] { "General Fund", "Missions" }, App.Funds);
	}

	[Fact]
	public void StatePickedOnTheMapAndChurchAddedByHand()
	{
		// The hover puts the Texas collider under the map's hit collider. A tap on Ohio without
		// its own hover must leave the choice at Texas.
		Scene.Input("Hover|Texas");
		Scene.Input("Tap|Texas");
		Assert.Equal("Texas", App.ChoosenState);
		Scene.Input("Tap|Ohio");
		Assert.Equal("Texas", App.ChoosenState);
		NewUser("manual@example.org");
		// The server needs an exact state and city match, but only a case-insensitive substring of
		// the name, so "grace" finds church 2. Columbus with "Baptist" matches nothing, and the
		// server answers "0#".
		Php.PutChurchManual("", "TX", "Houston", "grace", "", "");
		Assert.Equal(new[] { "2", "Grace Community Church", "Houston, TX" }, new[] { App.Church_ID, App.ManualChurchResult, App.Church_CityState });
		Php.PutChurchManual("", "OH", "Columbus", "Baptist", "", "");
		Assert.Equal("Church Not Found", App.ManualChurchResult);
	}

	[Fact]
	public void GivingGoalIsSetAndRead()
	{
		string iduser = NewUser("goal@example.org");
		Php.PutGoal(iduser, "200");
		Assert.Equal(new[] { "200", "0" }, new[] { App.AnnualGoal, App.AnnualGoalCurrent });
		Assert.Equal(50f, App.thermometerYSize);
		// Cleared so that the second check can only pass if `GetGoal` refills them from the
		// server.
		App.AnnualGoal = "";
		App.thermometerYSize = 0;
		Php.GetGoal(iduser);
		Assert.Equal("200", App.AnnualGoal);
		Assert.Equal(50f, App.thermometerYSize);
	}

	[Fact]
	public void HistoryFillsTheRowsNewestFirst()
	{
		string iduser = NewUser("history@example.org");
		DonationsServer.AcceptPayments = true;
		try
		{
			Pay("1", "General Fund", "10.00");
			Pay("2", "Missions", "20.00");
		}
		finally
		{
			// Reset in `finally`, so a failure does not leave later payments accepted.
			DonationsServer.AcceptPayments = false;
		}
		// Both payments carry today's date. The server reverses the list before its stable sort by
		// date, so Missions 20.00, paid second, fills row 0 and General Fund 10.00 fills row 1.
		Php.GetHistory(iduser);
		string today = DateTime.Today.ToString("yyyy-MM-dd");
		Assert.Equal(new[] { today, "Grace Community Church", "Missions", "20.00" }, new[] { App.Col_Date[0].text, App.Col_ChurchName[0].text, App.Col_Fund[0].text, App.Col_Amount[0].text });
		Assert.Equal(new[] { "First Baptist Church", "General Fund", "10.00" }, new[] { App.Col_ChurchName[1].text, App.Col_Fund[1].text, App.Col_Amount[1].text });
	}

	[Fact]
	public void OfferingIsPaidOnlyWhenTheCardIsAccepted()
	{
		string iduser = NewUser("offering@example.org");
		Php.PutGoal(iduser, "100");
		App.OfferingID = 0;
		Assert.Contains("Donate now, offering: ", Shown(() => Php.PutIPhone(320, 480, "1", "", "", 1, "")));
		Assert.NotEqual(0, App.OfferingID);
		string history = App.GivingHistory;
		// Declined, so no payment record is added and the history read back must be unchanged.
		Pay("1", "General Fund", "25");
		Php.GetHistory(iduser);
		Assert.Equal(history, App.GivingHistory);
		DonationsServer.AcceptPayments = true;
		try
		{
			Pay("1", "General Fund", "25");
		}
		finally
		{
			DonationsServer.AcceptPayments = false;
		}
		Php.GetHistory(iduser);
		Assert.StartsWith("First Baptist Church|General Fund|25|", App.GivingHistory);
		// The goal stays "100" and only the accepted 25 counts toward it, which the server reports
		// as 25 percent.
		Assert.Equal(new[] { "100", "25" }, new[] { App.AnnualGoal, App.AnnualGoalCurrent });
		Assert.Equal(112.5f, App.thermometerYSize);
	}

	[Fact]
	public void UnansweredRequestLogsTheErrorAndFreesTheHandler()
	{
		string baseUrl = Php.baseUrl;
		// A freshly freed port has no listener, so the request fails to connect and `WWW` gets an
		// `error` instead of a reply.
		Php.baseUrl = "http://127.0.0.1:" + FreePort() + "/phphandler.php";
		try
		{
			Assert.Contains("I got an error", Shown(() => Php.GetChurchInfo("1")));
			// The handler must be ready again after a failed request, or later calls would find it
			// busy.
			Assert.True(Php.isDataReady);
		}
		finally
		{
			Php.baseUrl = baseUrl;
		}
	}
}
