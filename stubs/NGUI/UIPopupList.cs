// Stand-in for the NGUI library's UIPopupList (see DESIGN.md): a choice among items, telling onChange when it changes; a tap
// opens the list of items below it, a tap on one of them chooses it.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	/// <summary>The list telling its onChange listeners, while it does.</summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mSelected;
	GameObject mChoices;

	public string value
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			mSelected = value;
			UIPopupList old = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = old;
		}
	}

	/// <summary>Opens the list (an object for each item, named and labelled by it), or closes it.</summary>
	void OnClick ()
	{
		if (mChoices != null) { Close(); return; }
		mChoices = new GameObject("Drop-down List");
		mChoices.transform.parent = transform;
		foreach (string item in items)
		{
			GameObject go = new GameObject(item);
			go.transform.parent = mChoices.transform;
			go.AddComponent<UILabel>().text = item;
			UIButtonMessage message = go.AddComponent<UIButtonMessage>();
			message.target = gameObject;
			message.functionName = "OnChoose";
		}
	}

	void OnChoose (GameObject item)
	{
		value = item.name;
		Close();
	}

	void Close ()
	{
		Destroy(mChoices);
		mChoices = null;
	}
}
