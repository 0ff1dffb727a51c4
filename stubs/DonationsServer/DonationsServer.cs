// Stand-in for the donations server (phphandler.php), which can't be had here: it answers the app's
// form posts on 127.0.0.1 from the records of a data file (kind|fields, a line each), kept in memory
// with the users, goals, offerings and payments that the posts add.
using System.Globalization;
using System.Net;
using System.Text;

public static class DonationsServer
{
	// The card charge of PutPayment is a billing stand-in: it declines unless a test's own call sets this.
	public static bool AcceptPayments { get; set; }

	static readonly Dictionary<string, string[]> Fields = new()
	{
		["church"] = new[] { "idchurch", "name", "address", "city", "state", "zipcode", "phone", "lat", "long" },
		["fund"] = new[] { "idchurch", "idfund", "name" },
		["scripture"] = new[] { "idchurch", "h1", "t1", "h2", "t2", "h3", "t3" },
		["sermon"] = new[] { "idchurch", "text", "header" },
		["user"] = new[] { "iduser", "email", "pin", "idchurch", "mygoal" },
		["payment"] = new[] { "iduser", "idchurch", "fundname", "amount", "date" },
	};
	static Dictionary<string, List<Dictionary<string, string>>> records = new();

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		Start(port, args.Length > 1 ? args[1] : null);
		Console.WriteLine("Donations server on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	// Loads the data file (by default the one it ships) and answers on the port until the process ends
	public static void Start(int port, string dataFile = null)
	{
		records = Fields.Keys.Append("offering").ToDictionary(kind => kind, kind => new List<Dictionary<string, string>>());
		foreach (string line in File.ReadLines(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.txt")))
		{
			string[] values = line.Split('|');
			if (Fields.ContainsKey(values[0]))
			{
				records[values[0]].Add(Fields[values[0]].Zip(values.Skip(1)).ToDictionary(field => field.First, field => field.Second));
			}
		}
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() =>
		{
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			while (true)
			{
				Answer(listener.GetContext());
			}
		}) { IsBackground = true }.Start();
	}

	static void Answer(HttpListenerContext context)
	{
		Dictionary<string, string> form = new();
		foreach (string pair in new StreamReader(context.Request.InputStream).ReadToEnd().Split('&'))
		{
			string[] field = pair.Split('=', 2);
			form[WebUtility.UrlDecode(field[0])] = WebUtility.UrlDecode(field.Length > 1 ? field[1] : ""); // the last one counts, as in PHP's $_POST
		}
		string reply = "";
		try
		{
			reply = Reply(form);
		}
		catch (Exception ex)
		{
			// as PHP does on an error: the request fails, the server goes on
			Console.WriteLine(ex);
			context.Response.StatusCode = 500;
		}
		context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(reply));
		context.Response.Close();
	}

	static string Reply(Dictionary<string, string> form)
	{
		string Get(string key) => form.GetValueOrDefault(key, "");
		Dictionary<string, string> user = Find("user", "iduser", Get("iduser"));
		Dictionary<string, string> church = Find("church", "idchurch", Get("idchurch"));
		Dictionary<string, string> byEmail = Get("email") == "" ? null : Find("user", "email", Get("email"));
		switch (Get("action"))
		{
			case "Test":
				return "Test.";
			case "PutApp":
				return NewUser("", "")["iduser"] + "#";
			case "GetEmail":
				return byEmail != null ? "Email address is already in use#" : "Email address is available#";
			case "PutPIN":
				if (Get("email") == "" || Get("pin") == "") return "0|Email address and PIN are required";
				if (byEmail != null) return "0|Email address is already in use";
				return "1|" + NewUser(Get("email"), Get("pin"))["iduser"] + "#";
			case "GetPIN":
				return byEmail != null && byEmail["pin"] == Get("pin") ? byEmail["iduser"] + "#" : "Invalid Email/PIN combination#";
			case "GetReminder":
				if (byEmail == null) return "Email address not found#";
				// Mail stand-in: the reminder is printed here in place of being sent
				Console.WriteLine("Mail to " + byEmail["email"] + ": your offering app PIN is " + byEmail["pin"]);
				return "Your PIN has been sent to " + byEmail["email"] + "#";
			case "PutUser":
				if (user == null) return "0";
				foreach (KeyValuePair<string, string> field in form) user[field.Key] = field.Value;
				return user["iduser"] + "#";
			case "GetNearest":
				if (!double.TryParse(Get("lat"), out double lat) || !double.TryParse(Get("long"), out double lng)) return "0";
				church = records["church"].MinBy(c => Math.Pow(double.Parse(c["lat"]) - lat, 2) + Math.Pow(double.Parse(c["long"]) - lng, 2));
				return church["idchurch"] + "|" + church["name"] + "#";
			case "GetHome":
				church = user == null ? null : Find("church", "idchurch", user["idchurch"]);
				return church == null ? "0" : church["idchurch"] + "|" + church["name"] + "#";
			case "GetChurchInfo":
				if (church == null) return "0";
				return string.Join("|", church["name"], church["idchurch"], church["address"], church["city"], church["state"], church["zipcode"], church["phone"], church["lat"], church["long"], "", "", "", "", CityState(church));
			case "GetScripture":
				if (church == null) return "0";
				Dictionary<string, string> scripture = Find("scripture", "idchurch", church["idchurch"]);
				return scripture == null ? "Feature Not Utilized" : string.Join("|", Fields["scripture"].Skip(1).Select(key => scripture[key]));
			case "GetSermon":
				if (church == null) return "0";
				return string.Join("#", Of("sermon", "idchurch", church["idchurch"]).Select(sermon => sermon["text"] + "|" + sermon["header"]));
			case "GetFund":
			case "GetFundiPhone":
				if (church == null) return "0";
				return string.Concat(Of("fund", "idchurch", church["idchurch"]).Select(fund => fund["idfund"] + "|" + fund["name"] + "#"));
			case "PutChurchManual":
				if (user == null) return "0";
				church = records["church"].FirstOrDefault(c => c["state"] == Get("state") && c["city"] == Get("city") && c["name"].Contains(Get("name"), StringComparison.OrdinalIgnoreCase));
				if (church == null) return "0#";
				user["idchurch"] = church["idchurch"];
				return string.Join("|", church["idchurch"], church["name"], church["address"], CityState(church), church["phone"]) + "#";
			case "PutGoal":
				if (user == null) return "0";
				user["mygoal"] = Get("mygoal");
				return user["mygoal"] + "|" + Given(user);
			case "GetGoal":
				if (user == null) return "0";
				decimal.TryParse(user["mygoal"], out decimal goal);
				decimal given = Given(user);
				return user["mygoal"] + "|" + given + "|" + (goal > 0 ? Math.Min(100, given / goal * 100) : 0) + "#";
			case "GetHistory":
				// newest first: by date, then the later of one day first
				List<string> history = Of("payment", "iduser", Get("iduser")).AsEnumerable().Reverse().OrderByDescending(payment => payment["date"]).Take(10)
					.Select(payment => string.Join("|", Find("church", "idchurch", payment["idchurch"])["name"], payment["fundname"], payment["amount"], payment["date"])).ToList();
				return history.Count == 0 ? "0" : string.Join("#", history);
			case "PutIPhone":
				if (church == null) return "0#";
				records["offering"].Add(form);
				return records["offering"].Count + "#";
			case "PutPayment":
				if (user == null || church == null) return "0";
				// Billing stand-in: the card is charged only where a test's own call has set AcceptPayments
				if (!AcceptPayments) return "0|Payment declined#";
				records["payment"].Add(new() { ["iduser"] = user["iduser"], ["idchurch"] = church["idchurch"], ["fundname"] = Get("fundname"), ["amount"] = Get("amount"), ["date"] = DateTime.Today.ToString("yyyy-MM-dd") });
				return "1|" + records["payment"].Count + "#";
			default:
				return "0";
		}
	}

	static Dictionary<string, string> Find(string kind, string key, string value)
	{
		return records[kind].FirstOrDefault(record => record[key] == value);
	}

	static List<Dictionary<string, string>> Of(string kind, string key, string value)
	{
		return records[kind].FindAll(record => record[key] == value);
	}

	static Dictionary<string, string> NewUser(string email, string pin)
	{
		Dictionary<string, string> user = new() { ["iduser"] = (records["user"].Count + 1).ToString(), ["email"] = email, ["pin"] = pin, ["idchurch"] = "", ["mygoal"] = "0" };
		records["user"].Add(user);
		return user;
	}

	static decimal Given(Dictionary<string, string> user)
	{
		return Of("payment", "iduser", user["iduser"]).Sum(payment => decimal.TryParse(payment["amount"], out decimal amount) ? amount : 0);
	}

	static string CityState(Dictionary<string, string> church)
	{
		return church["city"] + ", " + church["state"];
	}
}
