// The game's start: it does Unity's part. It builds the scenes' objects, runs frames and
// turns typed commands into clicks and keys, printing what the screen would show.
using System;
using UnityEngine;
using UnityHost;

public static class Player
{
	const string Commands = "commands: wait SECONDS, click NAME, press NAME, release NAME, mouse NAME EVENT, type NAME TEXT, key Tab, show NAME, quit";

	public static int Main(string[] args)
	{
		Start(args);
		string line;
		// The loop ends on a quit the game asks for, on end of input or on the quit command;
		// Command does all the work, so the body is empty.
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null && Command(line))
		{
		}
		return 0;
	}

	// options: --platform PC|Web|CCP_PC|CCP_Web|iPhone|Android, --prefs FILE, --screen WIDTHxHEIGHT,
	// --web-slip TIME_SLIP (what the Crew Chief web page hands in), --seed N
	public static void Start(params string[] args)
	{
		string Option(string name, string fallback)
		{
			int at = Array.IndexOf(args, name);
			// An option given last, with no value after it, also gets the fallback.
			return at >= 0 && at + 1 < args.Length ? args[at + 1] : fallback;
		}
		Host.Reset();
		Host.PrefsPath = Option("--prefs", "playerprefs.json");
		// Anything but WIDTHxHEIGHT throws: "800" has no second part to parse.
		string[] screen = Option("--screen", "1000x625").Split('x');
		Screen.width = int.Parse(screen[0]);
		Screen.height = int.Parse(screen[1]);
		// Without --seed the host keeps its own random source; the tests pass --seed 3 so their
		// runs repeat.
		if (Option("--seed", null) != null)
			Host.Random = new System.Random(int.Parse(Option("--seed", null)));
		// An unknown or wrongly cased platform name throws here.
		Scenes.platformMode = Enum.Parse<TSS_Sim_Manager.PlatformMode>(Option("--platform", "PC"));
		// Only CCP_Web marks the app as the Crew Chief web one; every other platform gets 0.
		TSS_GLB.appType = Scenes.platformMode == TSS_Sim_Manager.PlatformMode.CCP_Web ? TSS_GLB.TSS_CREWCHIEF_WWW : 0;
		TSS_GLB.crewChiefWebTimeSlip = Option("--web-slip", string.Empty);
		Scenes.Register();
		Host.LoadLevel(Scenes.First);
	}

	// runs one command; false when it is quit
	public static bool Command(string line)
	{
		// At most two parts, so a name with spaces stays whole after the command word.
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		// a name may hold spaces, but not where a text or an event follows it
		if (words[0] == "type" || words[0] == "mouse")
			words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		// each command but quit names what it acts on, and mouse the event too
		if (words[0] != "quit" && words.Length < (words[0] == "mouse" ? 3 : 2))
		{
			Host.Print(Commands);
			return true;
		}
		GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
		// wait takes seconds and key a key name, so only they go on without a found object; quit
		// has no second word and gets a null target.
		if (words.Length > 1 && words[0] != "wait" && words[0] != "key" && target == null)
		{
			Host.Print("no active object " + words[1]);
			return true;
		}
		switch (words[0])
		{
			case "quit":
				return false;
			case "wait":
				Host.Run(float.Parse(words[1]));
				return true;
			case "click":
				UIButton button = target.GetComponent<UIButton>();
				// A target without a UIButton still takes the click; only a disabled button
				// refuses it.
				if (button != null && !button.isEnabled)
				{
					Host.Print(words[1] + " is disabled");
					return true;
				}
				// Selection is set before OnClick is sent, so a handler reading
				// UICamera.selectedObject sees the clicked object.
				UICamera.selectedObject = target;
				target.SendMessage("OnClick");
				break;
			case "press":
			case "release":
				target.SendMessage("OnPress", words[0] == "press");
				break;
			case "mouse":
				target.SendMessage(words[2]);
				break;
			case "type":
				UICamera.selectedObject = target;
				// The target needs a "Label" child or this throws; "type NAME" with no text
				// empties the label.
				target.transform.Find("Label").GetComponent<UILabel>().text = words.Length > 2 ? words[2] : "";
				break;
			case "key":
				Host.TypeKey(Enum.Parse<KeyCode>(words[1]));
				break;
			case "show":
				// show only reads, so it returns before the frame below and leaves game time as it
				// is.
				foreach (GameObject obj in Host.Tree(target))
					Host.Print(Describe(obj));
				return true;
			default:
				Host.Print(Commands);
				return true;
		}
		// Each acting command is followed by one frame, so its effects show before the next
		// command.
		Host.Frame();
		return true;
	}

	// what the screen would show of one object
	public static string Describe(GameObject obj)
	{
		string text = obj.name + (obj.activeInHierarchy ? "" : " (inactive)") + " at " + obj.transform.position;
		if (UICamera.selectedObject == obj)
			text += " [selected]";
		foreach (Component c in obj.components)
		{
			if (c is UILabel label)
				text += " label \"" + label.text + "\"";
			else if (c is TextMesh mesh)
				text += " text \"" + mesh.text + "\"";
			else if (c is UIButton b)
				text += b.isEnabled ? (b.hovered ? " button enabled, hover" : " button enabled") : " button disabled";
			else if (c is Camera camera)
				text += camera.enabled ? " camera on" : " camera off";
			else if (c is Renderer renderer)
				text += (renderer.enabled ? " shown " : " hidden ") + renderer.material.color + (renderer.material.name == null ? "" : " " + renderer.material.name);
			else if (c is AudioSource audio && audio.clip != null)
				text += " audio " + audio.clip.name + (audio.isPlaying ? " playing" : " stopped") + (audio.mute ? " muted" : "") + " pitch " + audio.pitch;
		}
		return text;
	}
}
