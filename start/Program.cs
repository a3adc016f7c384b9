// The start: plays the engine's part. It builds the main scene, runs the frames and turns typed
// lines into button presses, keys and stick moves.
using System;
using System.Globalization;
using System.Reflection;
using CnControls;
using UnityEngine;

public static class Program
{
	public static AllScripts AS;

	/// <summary>A fresh engine with the main scene built and the stick at rest.</summary>
	public static AllScripts Boot()
	{
		Engine.Reset();
		CnInputManager.axes.Clear();
		return AS = Scenes.MainScene();
	}

	public static void Main()
	{
		Boot();
		Engine.Frame();
		for (string line; (line = Console.ReadLine()) != null;)
		{
			Do(line);
		}
	}

	/// <summary>
	/// "IM.EnterMainMenu" presses the button wired to that handler of the hub's field; "wait S",
	/// "key K", "stick X Y" and "show" as the README says.
	/// </summary>
	public static void Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string[] call = words.Length == 1 ? words[0].Split('.') : new string[0];
		object target = call.Length == 2 ? typeof(AllScripts).GetField(call[0])?.GetValue(AS) : null;
		MethodInfo handler = target?.GetType().GetMethod(call[1], Type.EmptyTypes);
		if (handler != null && handler.ReturnType == typeof(void))
		{
			try
			{
				handler.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}
		else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
		{
			Engine.Run(seconds);
		}
		else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key))
		{
			Input.down.Add(key);
			Engine.Frame();
		}
		else if (words.Length == 3 && words[0] == "stick" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
			&& float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
		{
			CnInputManager.axes["Horizontal"] = x;
			CnInputManager.axes["Vertical"] = y;
		}
		else if (words.Length == 1 && words[0] == "show")
		{
			Show(GameObject.Find("UI").transform, "");
			foreach (GameObject bike in new[] { AS.RM.pBikeObj, AS.RM.o1BikeObj, AS.RM.o2BikeObj, AS.RM.o3BikeObj })
			{
				if (bike.activeSelf)
				{
					Console.WriteLine(bike.name + " at " + bike.transform.position);
				}
			}
		}
		else if (words.Length > 0)
		{
			Console.WriteLine("not known, skipped: " + line);
		}
	}

	/// <summary>Each active object under parent, with its label's text or its sprite's name.</summary>
	static void Show(Transform parent, string indent)
	{
		Console.WriteLine(indent + parent.name + (parent.GetComponent<UILabel>() is UILabel label ? ": " + label.text
			: parent.GetComponent<UISprite>() is UISprite sprite ? ": " + sprite.spriteName : ""));
		foreach (Transform child in parent)
		{
			if (child.gameObject.activeSelf)
			{
				Show(child, indent + "  ");
			}
		}
	}
}
