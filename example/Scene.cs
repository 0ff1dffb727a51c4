// The scene, built in code in place of Unity's scene file, and the user's taps delivered to it.
using UnityEngine;

public static class Scene
{
	public static void Build(string baseUrl)
	{
		PHPHandler database = new GameObject("Database").AddComponent<PHPHandler>();
		database.baseUrl = baseUrl;
		database.hash = "offering";
		OfferingApp_iPhone app = new GameObject("OfferingApp_iPhone").AddComponent<OfferingApp_iPhone>();
		app.Col_Date = Rows("Date");
		app.Col_ChurchName = Rows("Church");
		app.Col_Fund = Rows("Fund");
		app.Col_Amount = Rows("Amount");
		new GameObject("HitCollider").AddComponent<LargerScale>();
		foreach (string name in new[] { "Database", "OfferingApp_iPhone", "HitCollider" })
		{
			GameObject.Find(name).SendMessage("Start");
		}
	}

	static UILabel[] Rows(string column)
	{
		return Enumerable.Range(1, 10).Select(row => new GameObject(column + " " + row).AddComponent<UILabel>()).ToArray();
	}

	// Hover|STATE, Tap|STATE, or a public PHPHandler call and its arguments, fields split by '|'
	public static void Input(string line)
	{
		string[] fields = line.Split('|');
		if (fields[0] == "Hover")
		{
			GameObject.Find("HitCollider").SendMessage("OnTriggerEnter", State(fields[1]).GetComponent<Collider>());
		}
		else if (fields[0] == "Tap")
		{
			State(fields[1]).SendMessage("OnClick");
		}
		else
		{
			System.Reflection.MethodInfo call = typeof(PHPHandler).GetMethods().FirstOrDefault(m => m.DeclaringType == typeof(PHPHandler) && m.Name == fields[0] && m.GetParameters().Length == fields.Length - 1);
			if (call == null)
			{
				Debug.Log("No PHPHandler call: " + line);
				return;
			}
			try{
				call.Invoke(PHPHandler.Instance, call.GetParameters().Select((parameter, i) => Convert.ChangeType(fields[i + 1], parameter.ParameterType)).ToArray());
			}catch(System.Exception ex){DebugLog.Add(ex);}
		}
	}

	// A state of the map, made on first use
	static GameObject State(string name)
	{
		GameObject state = GameObject.Find(name);
		if (state == null)
		{
			state = new GameObject(name);
			state.AddComponent<SelectedState>().StateName = name;
			state.AddComponent<Collider>();
			state.SendMessage("Start");
		}
		return state;
	}
}
