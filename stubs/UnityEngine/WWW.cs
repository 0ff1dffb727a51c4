// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP POST of the form, urlencoded,
// its fields in the order they were added.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}

	public class WWW
	{
		public string text;
		public string error;

		public WWW(string url, WWWForm form)
		{
			try
			{
				using HttpClient client = new HttpClient();
				HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) });
				text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
				if (!response.IsSuccessStatusCode)
				{
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception ex)
			{
				error = ex.Message;
			}
		}

		public void Dispose()
		{
		}
	}
}
