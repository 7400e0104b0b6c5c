// The start: does Unity's part for the scripts on the stand-ins in stubs/. It loads SplashScene,
// then reads one command a line from standard input and runs a frame after each; the README lists
// the commands. End of input ends it.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main ()
	{
		Scenes.Register ();
		SceneManager.LoadScene ("SplashScene");
		Engine.Frame ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Engine.Call (() => Run (line.Trim ()));
			Engine.Frame ();
		}
	}

	static void Run (string line)
	{
		string[] words = line.Split (' ', 2);
		string rest = words.Length > 1 ? words [1] : string.Empty;
		switch (words [0]) {
		case "":
			break;
		case "type":
			string[] field = rest.Split (' ', 2);
			Find (field [0]).GetComponent<InputField> ().text = field.Length > 1 ? field [1] : string.Empty;
			break;
		case "toggle":
			Find (rest).GetComponent<Toggle> ().isOn = true;
			break;
		case "key":
			Engine.Press (Enum.Parse<KeyCode> (rest));
			break;
		case "wait":
			Engine.Run (float.Parse (rest, CultureInfo.InvariantCulture));
			break;
		case "load":
			SceneManager.LoadScene (rest);
			break;
		case "show":
			Show ();
			break;
		case "room":
			PhotonCloud.OpenRoom (rest, "GameScene");
			break;
		case "join":
			PhotonCloud.Join (rest);
			break;
		case "recv":
			PhotonCloud.Receive ("SendValueToOtherPlayer", rest);
			break;
		case "leave":
			PhotonCloud.Leave ();
			break;
		case "drop":
			PhotonCloud.Drop ();
			break;
		default:
			Press (words [0], rest);
			break;
		}
	}

	static GameObject Find (string name)
	{
		return GameObject.Find (name) ?? throw new ArgumentException ("No active object named " + name);
	}

	/// <summary>A button press: `Object.Method [argument]` invokes that public method of the object's script.</summary>
	static void Press (string target, string argument)
	{
		string[] parts = target.Split ('.');
		MonoBehaviour script = Find (parts [0]).GetComponent<MonoBehaviour> ();
		MethodInfo method = script.GetType ().GetMethod (parts [1]) ?? throw new ArgumentException ("No method " + target);
		method.Invoke (script, method.GetParameters ().Select (p => Convert.ChangeType (argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray ());
	}

	/// <summary>The screen: the active objects with their texts, flags and turns, then the board's colour indices.</summary>
	static void Show ()
	{
		Console.WriteLine ("Scene: " + SceneManager.GetActiveScene ().name);
		foreach (GameObject g in Engine.Objects.Where (g => g.activeInHierarchy && g.transform.parent?.GetComponent<GridLayoutGroup> () == null)) {
			string line = "  " + g.name;
			if (g.GetComponent<Text> () != null)
				line += ": " + g.GetComponent<Text> ().text.Replace ("\n", "");
			if (g.GetComponent<Image> ()?.sprite != null)
				line += " [" + g.GetComponent<Image> ().sprite.name + "]";
			if (g.transform.eulerAngles.z != 0)
				line += " turned " + g.transform.eulerAngles.z.ToString ("0.#", CultureInfo.InvariantCulture);
			Console.WriteLine (line);
		}
		GameObject board = Engine.Objects.FirstOrDefault (g => g.activeInHierarchy && g.GetComponent<GridLayoutGroup> () != null);
		int edge = board == null ? 0 : (int)Math.Sqrt (board.transform.childCount);
		for (int i = 0; i < edge * edge; i++) {
			Color color = board.transform.GetChild (i).GetComponent<Image> ().color;
			Console.Write (Array.IndexOf (Config.CELL_COLOR, color) + ((i + 1) % edge == 0 ? "\n" : " "));
		}
	}
}
