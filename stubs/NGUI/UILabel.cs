// Stand-in for NGUI's UILabel: setting its text writes "label name: text" to the console,
// in place of drawing it.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	string mText = string.Empty;

	public string text
	{
		get { return mText; }
		set { mText = value; Debug.Log(name + ": " + value); }
	}
}
