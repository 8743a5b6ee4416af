// Unity's part: builds the game scene, plays frames, passes input from standard input and prints the screen
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	//the scene as the editor holds it: every inspector field filled, clips and art blank
	static void Build()
	{
		// KTInApp is created first, so it already exists when GameController is added and
		// GameController's Awake runs inside AddComponent.
		new GameObject ("InApp").AddComponent<KTInApp> ();
		GameController game = new GameObject ("GameController").AddComponent<GameController> ();
		// Fill only assigns fields that are still null after Awake, so anything GameController
		// sets itself is kept. Every line below reads player, joystick, arrow or uiController, so
		// it relies on Fill having run first.
		Fill (game);
		game.adShowTimeInSeconds = 60;
		game.player.gameObject.AddComponent<Rigidbody> ();
		game.joystick.AddComponent<EasyJoystick> ().receiver = game.gameObject;
		UIController ui = game.uiController;
		// These objects start hidden. Print reports the joystick, the map, the labels and the
		// game-over panel by whether each is active.
		foreach (GameObject hidden in new GameObject[] { game.joystick, game.miniMap, game.fullMiniMap, game.terrain, game.arrow.gameObject, ui.messageText.gameObject, ui.helpText.gameObject, ui.adText.gameObject, ui.gameOverPanel })
		{
			hidden.SetActive (false);
		}
		game.arrow.enabled = false;
		// Adding the Camera makes it Camera.main, which Print reads. KTCamera starts disabled, so
		// the camera does not follow the player until something enables it.
		KTCamera follow = new GameObject ("Main Camera").AddComponent<Camera> ().gameObject.AddComponent<KTCamera> ();
		follow.enabled = false;
		follow.target = game.player.transform;
	}
	
	/// <summary>
	/// Gives a new object from Make to every public field of script that still holds null, strings
	/// excepted. Value-type fields never read as null, so they keep their values. Arrays get four
	/// elements named after the field and the index, such as familyMembers0 to familyMembers3.
	/// </summary>
	static void Fill(Component script)
	{
		foreach (FieldInfo field in script.GetType ().GetFields ().Where (f => f.GetValue (script) == null && f.FieldType != typeof(string)))
		{
			Type type = field.FieldType;
			if (!type.IsArray)
			{
				field.SetValue (script, Make (type, field.Name));
				continue;
			}
			Array items = Array.CreateInstance (type.GetElementType (), 4);
			for (int i = 0; i < 4; i++)
			{
				items.SetValue (Make (type.GetElementType (), field.Name + i), i);
			}
			field.SetValue (script, items);
		}
	}
	
	/// <summary>
	/// Returns an object of the given type named after the field: a blank clip, a new GameObject,
	/// its Transform, or a component added to a new GameObject and then filled itself, so nested
	/// scripts such as UIController get their own labels and bars.
	/// </summary>
	static object Make(Type type, string name)
	{
		if (type == typeof(AudioClip))
		{
			// The name drops "Clip", so the field battleStartClip gives a clip named battleStart,
			// which is the name printed when it plays.
			return new AudioClip { name = name.Replace ("Clip", "") };
		}
		GameObject gameObject = new GameObject (name);
		if (type == typeof(GameObject))
		{
			return gameObject;
		}
		if (type == typeof(Transform))
		{
			return gameObject.transform;
		}
		Component component = gameObject.AddComponent (type);
		if (component is AudioSource source)
		{
			// The clip is named after the source's field, for example runningSound. Play and Stop
			// print clip.name, so each source is given a clip.
			source.clip = (AudioClip)Make (typeof(AudioClip), name);
		}
		if (component is Slider slider)
		{
			// maxValue is set before value because the slider clamps to maxValue. With the default
			// maximum of 1, setting value to 100 first would leave it at 1.
			slider.maxValue = 100;
			slider.value = 100;
		}
		// Only components recurse here, because the GameObject and Transform cases have already
		// returned.
		Fill (component);
		return component;
	}
	
	//the options as the menu sets them, then the game scene
	public static void Start(params string[] args)
	{
		// Options come in pairs, as in --mode battles --adventure 2. A mode is matched without
		// case, so battles becomes kGameTypeBattles and is saved as 1 under GameType. An unknown
		// flag skips its pair, and a last word with no value is ignored.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--platform")
				Application.platform = Enum.Parse<RuntimePlatform> (args[i + 1]);
			else if (args[i] == "--mode")
				PlayerPrefs.SetInt ("GameType", (int)Enum.Parse<Constants.GameType> ("kGameType" + args[i + 1], true));
			else if (args[i] == "--adventure")
				Controller.adventureNumber = int.Parse (args[i + 1]);
		}
		// LoadLevel calls this after destroying every object, so GameScene is rebuilt from scratch
		// each time it loads. Any other level only prints a line and leaves the scene empty.
		Application.buildLevel = name =>
		{
			if (name == "GameScene")
				Build ();
			else
				Console.WriteLine ("[scene] " + name + " loaded");
		};
		Application.LoadLevel ("GameScene");
	}
	
	public static void Main(string[] args)
	{
		Start (args);
		string line;
		// Reading stops at end of input or once the game calls Application.Quit. Blank lines
		// neither run nor print.
		while (!Application.hasQuit && (line = Console.ReadLine ()) != null)
		{
			if (line.Trim () != "")
			{
				Run (line.Trim ().Split (' '));
				Print ();
			}
		}
	}
	
	public static void Run(params string[] command)
	{
		GameController game = GameController.SharedController ();
		switch (command[0])
		{
			// wait 1.5 plays 75 frames of 0.02 seconds. escape holds the key for exactly one
			// frame, since the loop clears it after each frame.
			case "wait": PlayerLoop.Play (float.Parse (command[1], CultureInfo.InvariantCulture)); return;
			case "escape": Input.keyDown = KeyCode.Escape; PlayerLoop.Play (PlayerLoop.frameTime); return;
			case "drag": game.joystick.GetComponent<EasyJoystick> ().Drag (Number (command[1]), Number (command[2])); return;
			case "release": game.joystick.GetComponent<EasyJoystick> ().Release (); return;
			case "buy": KTInApp.SharedController ().Buy (command[1]); return;
			case "restore": KTInApp.SharedController ().Restore (); return;
		}
		//a GameController method, called as a button or another script calls it
		MethodInfo method = typeof(GameController).GetMethod (command[0]);
		if (method == null)
		{
			Console.WriteLine ("no such command: " + command[0]);
			return;
		}
		ParameterInfo[] parameters = method.GetParameters ();
		object[] values = new object[parameters.Length];
		// next is the index of the first word not yet used by a parameter.
		int next = 1;
		try
		{
			// For a method taking (int, string), the line "Name 3 a b" gives 3 and "a b". A
			// missing word uses the parameter's default, and a parameter with no default makes
			// Invoke throw, which is printed below.
			for (int i = 0; i < parameters.Length; i++)
			{
				Type type = parameters[i].ParameterType;
				//text takes the rest of the line
				string text = next < command.Length ? (type == typeof(string) ? string.Join (" ", command.Skip (next)).Replace ("\\n", "\n") : command[next]) : null;
				// After a string parameter, next moves past the end, so any later parameters take
				// their defaults. An Enemy parameter still uses up one word, which is ignored.
				next = type == typeof(string) ? command.Length : next + 1;
				// An Enemy argument is the first Enemy found in the scene, or null if there is
				// none.
				if (type == typeof(Enemy))
					values[i] = UnityEngine.Object.FindObjectOfType<Enemy> ();
				else if (text == null)
					values[i] = parameters[i].DefaultValue;
				else
					values[i] = type.IsEnum ? Enum.Parse (type, text) : Convert.ChangeType (text, type, CultureInfo.InvariantCulture);
			}
			method.Invoke (game, values);
		}
		catch (Exception e)
		{
			// Exceptions thrown inside the method arrive wrapped by Invoke, so the inner message
			// is printed. Parse errors have no inner exception and print as they are.
			Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
		}
	}
	
	static float Number(string text)
	{
		return float.Parse (text, CultureInfo.InvariantCulture);
	}
	
	static string Shown(Text label)
	{
		// Line breaks become spaces so each label stays on its status line, and a hidden label
		// prints as -.
		return label.gameObject.activeSelf ? "\"" + label.text.Replace ("\n", " ") + "\"" : "-";
	}
	
	static void Print()
	{
		GameController game = GameController.SharedController ();
		Console.Write ("[{0} t={1:0.00} timeScale={2}]", Application.loadedLevelName, Time.time, Time.timeScale);
		// When there is no live GameController, such as after another level has destroyed the
		// scene, only the header is printed.
		if (!game)
		{
			Console.WriteLine ();
			return;
		}
		UIController ui = game.uiController;
		Console.WriteLine (" {0} | points {1} | health {2} water {3} stamina {4} | player {5} {6} | camera {7} | joystick {8} map {9} | enemies {10}{11}",
			ui.levelText.text, ui.currencyText.text, ui.healthSlider.value, ui.waterSlider.value, ui.staminaSlider.value, game.player.State, game.player.transform.position,
			Camera.main.transform.position, game.joystick.activeSelf ? "on" : "off", game.miniMap.activeSelf ? "on" : "off", game.enemyGenerator.EnemyCount, ui.gameOverPanel.activeSelf ? " | GAME OVER" : "");
		Console.WriteLine ("  message {0} | help {1} | ad {2}", Shown (ui.messageText), Shown (ui.helpText), Shown (ui.adText));
		// Lists every public GameController field whose name ends in Group and whose object is
		// active, with Group cut off. Each such field is cast to GameObject.
		Console.WriteLine ("  shown: " + string.Join (" ", typeof(GameController).GetFields ().Where (f => f.Name.EndsWith ("Group") && ((GameObject)f.GetValue (game)).activeSelf).Select (f => f.Name.Replace ("Group", ""))));
	}
}
