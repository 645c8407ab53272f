// The start: Unity's part for the game's scripts. It registers placeholder art and the scenes MainMenu, interior and
// loading, builds the one asked for, then takes the player's input from standard input, one command a line, and runs
// one frame of 1/60 s after each. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// One 1×1 texture is shared by every placeholder sprite, and its pixels never matter because
	/// nothing is drawn.
	/// </summary>
	static readonly Texture2D blank = new Texture2D(1, 1);
	/// <summary>
	/// Register sets this, so Start takes a non-null value as proof that Register has already run
	/// and does not register everything twice.
	/// </summary>
	static Transform btnPref;
	/// <summary>
	/// Register builds this, and it is handed with btnPref to Interfejs when the interior scene is
	/// built.
	/// </summary>
	static Transform nativePref;

	/// <summary>
	/// The scene comes from the first argument, else MainMenu, and commands run until standard
	/// input ends; PlayerPrefs.Save then writes the preferences file.
	/// </summary>
	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "MainMenu");
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
		PlayerPrefs.Save();
	}

	public static void Start(string scene)
	{
		// Invariant culture makes float.Parse and number printing use a dot decimal on any locale,
		// so "wait 0.5" means half a second everywhere.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (btnPref == null)
			Register();
		// LoadScene only marks the scene as pending; the Frame that follows builds it, wakes its
		// scripts and runs their Start and first Update.
		SceneManager.LoadScene(scene);
		Engine.Frame();
	}

	public static void Run(string line)
	{
		// A blank line returns before the closing frame, so it neither runs a command nor advances
		// time.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		string arg = words.Length > 1 ? words[1] : null;
		// Any failure, such as an unknown name, a bad number or a missing word, is printed, and
		// the frame after the switch still runs.
		try
		{
			switch (words[0])
			{
				// This needs an object by that name that has a Button; without one, GetComponent
				// gives null and the call throws, which is logged.
				case "click": Find(arg).GetComponent<Button>().onClick.Invoke(); break;
				case "call": Call(arg, words.Length > 2 ? words[2] : null); break;
				case "key": Engine.PressKey(Enum.Parse<KeyCode>(arg)); break;
				case "drag": Drag(Find(arg), new Vector3(float.Parse(words[2]), float.Parse(words[3]), 0f)); break;
				// The frame count is seconds × 60, rounded, so "wait 0.5" runs 30 frames here,
				// plus the one that every command ends with, 31 in all.
				case "wait": for (int i = (int)Math.Round(float.Parse(arg) * 60f); i > 0; i--) Engine.Frame(); break;
				case "pause": Engine.Pause(true); break;
				case "resume": Engine.Pause(false); break;
				// The switch takes effect in the frame at the end of this method.
				case "scene": SceneManager.LoadScene(arg); break;
				// Without a name this prints every root object with its subtree; with a name it
				// prints only that object's subtree.
				case "show": foreach (GameObject go in arg == null ? Array.FindAll(Engine.SceneObjects(), o => o.transform.parent == null) : new[] { Find(arg) }) Show(go, string.Empty); break;
				default: Console.WriteLine("Unknown command: " + line); break;
			}
		}
		catch (Exception e)
		{
			// Reflection wraps whatever the invoked method threw, so the inner exception is logged
			// to show the game's own error.
			Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
		}
		Engine.Frame();
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		// Throwing here turns an unknown name into one logged message rather than a null
		// dereference further on.
		if (go == null)
			throw new ArgumentException("No active object " + name);
		return go;
	}

	// A button that the scene wires to a script's public method.
	static void Call(string method, string arg)
	{
		// Scene objects are scanned in order and the first match is invoked, then the search
		// stops; a script on an object inactive in the hierarchy is passed over and the search
		// goes on.
		foreach (GameObject go in Engine.SceneObjects())
		{
			foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
			{
				// DeclaredOnly keeps to methods that the script's own class declares, so inherited
				// MonoBehaviour members are never reached by name.
				MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (m != null && go.activeInHierarchy)
				{
					// A method with parameters gets the command's third word, or null, as its one
					// argument, so "call Name 2" passes the string "2", not a number.
					m.Invoke(script, m.GetParameters().Length == 0 ? null : new object[] { arg });
					return;
				}
			}
		}
		throw new MissingMethodException("No script in the scene has " + method);
	}

	/// <summary>
	/// This replays a mouse drag as press, a frame, pointer move and drag, another frame, then
	/// release; Run's own frame follows the release.
	/// </summary>
	static void Drag(GameObject item, Vector3 screenPoint)
	{
		item.SendMessage("OnMouseDown");
		Engine.Frame();
		Engine.SetPointer(screenPoint);
		item.SendMessage("OnMouseDrag");
		Engine.Frame();
		item.SendMessage("OnMouseUp");
	}

	static void Show(GameObject go, string indent)
	{
		Transform t = go.transform;
		RectTransform rect = t as RectTransform;
		// UI objects report anchoredPosition and others report world position; "(inactive)" marks
		// only objects switched off themselves, not those hidden by a parent.
		Console.WriteLine(indent + go.name + (go.activeSelf ? string.Empty : " (inactive)") + (rect != null ? " anchoredPosition " + rect.anchoredPosition : " position " + t.position) + " layer " + go.layer);
		foreach (Component c in go.GetComponents<Component>())
		{
			// Transform is skipped because its position is already on the object's line;
			// components are indented two spaces and children four per level.
			if (!(c is Transform))
				Console.WriteLine(indent + "  [" + c.GetType().Name + "]" + State(c));
		}
		for (int i = 0; i < t.childCount; i++)
			Show(t.GetChild(i).gameObject, indent + "    ");
	}

	// Each component's public state, its own and its engine type's.
	static string State(Component c)
	{
		const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
		string state = string.Empty;
		// The walk goes from the component's class up to, but not including, MonoBehaviour,
		// Behaviour or Component, so a game script prints its own public fields and properties and
		// a class such as Image prints Image's; DeclaredOnly lists each member once, at the level
		// that declares it.
		for (Type type = c.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
		{
			foreach (FieldInfo f in type.GetFields(flags))
				state += " " + f.Name + "=" + Value(f.GetValue(c));
			foreach (PropertyInfo p in type.GetProperties(flags))
				state += " " + p.Name + "=" + Value(p.GetValue(c));
		}
		return state;
	}

	static string Value(object v)
	{
		// Engine objects print as their quoted name, or as null when the object tests false.
		if (v is UnityEngine.Object o)
			return o ? "\"" + o.name + "\"" : "null";
		// An Animator's parameters print as pairs, for example {[open, True]}.
		if (v is Dictionary<string, bool> parameters)
			return "{" + string.Join(", ", parameters) + "}";
		// Arrays give only their element type and length, for example Sprite[3].
		if (v is Array array)
			return array.GetType().GetElementType().Name + "[" + array.Length + "]";
		if (v is string s)
			return "\"" + s + "\"";
		return v == null ? "null" : v.ToString();
	}

	static Sprite Placeholder(string name)
	{
		// Every sprite points at the shared blank texture, so only its name tells placeholders
		// apart.
		Sprite sprite = Sprite.Create(blank, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f), 100f);
		sprite.name = name;
		return sprite;
	}

	static GameObject UI(string name, Transform parent, params Type[] types)
	{
		// Every UI object gets a RectTransform, which Show reports by anchoredPosition; passing
		// false to SetParent keeps local values, so positions set afterwards are relative to the
		// parent, and a null parent leaves a root object.
		Type[] all = new Type[types.Length + 1];
		all[0] = typeof(RectTransform);
		types.CopyTo(all, 1);
		GameObject go = new GameObject(name, all);
		go.transform.SetParent(parent, false);
		return go;
	}

	// The art from the catalogue, the prefabs and the scenes.
	static void Register()
	{
		new MenuItems();
		// Each catalogue item registers its icon under the one path MenuItems/ikone, which so
		// collects all icons; keys starting M07_ are wall tiles and M08_ floor tiles, grouped
		// under their atlas, and the rest become prefabs.
		foreach (KeyValuePair<string, MenuItemData> item in MenuItems.mitd)
		{
			MenuItemData data = item.Value;
			Engine.RegisterAsset("MenuItems/ikone", Placeholder(data.ButtonImgName));
			if (item.Key.StartsWith("M07_"))
				Engine.RegisterAsset("wallTiles/" + data.Atlas, Placeholder(data.Name));
			else if (item.Key.StartsWith("M08_"))
				Engine.RegisterAsset("floorTiles/" + data.Atlas, Placeholder(data.Name));
			else if (Resources.Load("prefabs/" + data.Name) == null)
			{
				// A prefab is built only when none of that name is registered yet, so items
				// sharing a name share the first prefab.
				GameObject prefab = new GameObject(data.Name, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(DragItem));
				prefab.layer = 8;
				prefab.GetComponent<SpriteRenderer>().sprite = Placeholder(data.Name);
				// RegisterAsset takes a GameObject and its children out of the scene list, so a
				// prefab itself is never awoken or updated.
				Engine.RegisterAsset("prefabs/" + data.Name, prefab);
			}
		}
		MenuItems.mitd.Clear();

		GameObject ad = new GameObject("nativePref", typeof(RectTransform), typeof(CanvasRenderer), typeof(NativeAdTest), typeof(LayoutElement));
		Transform content = UI("nativeContent", ad.transform).transform;
		// The ad's content starts inactive, and the script's fields are wired by hand as a scene
		// file would wire them.
		content.gameObject.SetActive(false);
		NativeAdTest native = ad.GetComponent<NativeAdTest>();
		native.cover_or_icon = true;
		native.title = UI("title", content, typeof(Text)).GetComponent<Text>();
		native.coverImage = UI("coverImage", content, typeof(Image), typeof(Button)).GetComponent<Image>();
		native.iconImage = UI("iconImage", content, typeof(Image), typeof(Button)).GetComponent<Image>();
		native.callToAction = UI("callToAction", content, typeof(Text)).GetComponent<Text>();
		native.callToActionButton = UI("callToActionButton", content, typeof(Button)).GetComponent<Button>();
		Engine.RegisterAsset("nativePref", ad);
		nativePref = ad.transform;

		GameObject btn = new GameObject("btnPref", typeof(RectTransform), typeof(Image), typeof(Button));
		Engine.RegisterAsset("btnPref", btn);
		btnPref = btn.transform;

		// A builder runs at each switch to its scene, after the old scene's root objects are
		// destroyed; the loading scene holds only the AdInLoading object.
		Engine.RegisterScene("MainMenu", MainMenu);
		Engine.RegisterScene("interior", Interior);
		Engine.RegisterScene("loading", () => new GameObject("AdInLoading", typeof(AdInLoading)));
	}

	static void MainMenu()
	{
		Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
		Transform settings = UI("MenuSettings", canvas, typeof(Animator)).transform;
		UI("lblFB", settings, typeof(Text));
		Text btnFBtext = UI("btnFBtext", UI("btnFB", settings, typeof(Image)).transform, typeof(Text)).GetComponent<Text>();
		foreach (string name in new[] { "imgSFX", "imgMusic", "imgAlerts" })
			UI(name, settings, typeof(Image));
		UI("MenuShop", canvas, typeof(Animator));
		Transform tutorial = UI("MenuTutorial", canvas, typeof(Animator)).transform;
		foreach (string name in new[] { "imgTut1", "imgTut2", "imgTut3" })
			UI(name, tutorial, typeof(Image));
		UI("MenuDailyRewards", canvas, typeof(Animator));
		foreach (string name in new[] { "btnPlay", "btnTutorial", "btnLike", "btnSettings", "btnShop", "btnMoreGames" })
			UI(name, canvas, typeof(Image), typeof(Button), typeof(BtnClick));

		// The menu object also carries Shop, DailyRewards and HelpTest; its sprite fields are set
		// through reflection by field name, so a name missing from GlavniMeni throws a
		// NullReferenceException here.
		GlavniMeni menu = new GameObject("GlavniMeni", typeof(GlavniMeni), typeof(Shop), typeof(DailyRewards), typeof(HelpTest)).GetComponent<GlavniMeni>();
		menu.btnFBtext = btnFBtext;
		menu.btnShop = canvas.Find("btnShop").gameObject;
		foreach (string name in new[] { "imgON", "imgOFF", "imgON_music", "imgOFF_music", "imgON_alert", "imgOFF_alert" })
			typeof(GlavniMeni).GetField(name).SetValue(menu, Placeholder(name));
		Common();
	}

	static void Interior()
	{
		Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
		UI("MeniGrupe", canvas, typeof(CanvasGroup));
		Transform items = UI("MeniItemi", canvas, typeof(CanvasGroup)).transform;
		// HiddenBtns starts fully transparent.
		UI("HiddenBtns", canvas, typeof(CanvasGroup)).GetComponent<CanvasGroup>().alpha = 0f;
		Transform scroll = UI("ScrollMeni", items, typeof(ScrollRect)).transform;
		scroll.localPosition = new Vector3(0f, 4.5f, 0f);
		UI("scrollContent", scroll);
		UI("ViewChecker", scroll).transform.localPosition = new Vector3(2f, 0f, 0f);
		UI("NativePoolHolder", canvas).transform.localPosition = new Vector3(10000f, 10000f, 0f);
		UI("Alert", canvas);
		UI("capturedImage", UI("MenuShare", canvas).transform, typeof(Image));
		UI("MenuShop", canvas);
		UI("txtInfo", UI("MenuInfo", canvas).transform, typeof(Text));

		GameObject room = new GameObject("Interfejs", typeof(Interfejs), typeof(Furniture));
		// Interfejs gets the two prefabs that Register made, so this scene relies on Register
		// having run first.
		room.GetComponent<Interfejs>().btnPref = btnPref;
		room.GetComponent<Interfejs>().nativePref = nativePref;
		Common();
		// The capture camera sits at z = −10 like the main camera and keeps the same default
		// orthographic size, so captures frame the same view as the screen.
		new GameObject("ScreenCaptureCam", typeof(Camera), typeof(CaptureCam)).transform.position = new Vector3(0f, 0f, -10f);
		new GameObject("collDELETE", typeof(CircleCollider2D), typeof(Animator));
		new GameObject("wallEdit", typeof(SpriteRenderer));
		new GameObject("floorEdit", typeof(SpriteRenderer));

		// Laid out so that every RoomPosition settles: centre and size.
		Collider("menuCollider", 0f, 4.5f, 17.8f, 1f);
		// With orthographic size 5 on a 1280×720 screen, the view is about 17.78 by 10 units, so
		// the menu and bottom bands, 17.8 wide, span it.
		Collider("ceilingCollider", 0f, 3.5f, 12f, 1f);
		// The y spans are menu 4 to 5, ceiling 3 to 4, wall −2 to 3, middle −2 to −1 inside the
		// wall's lower part, floor −4 to −2 and bottom −5 to −4; the central bands run x −6 to 6
		// and the side walls cover 6 to 9 on each side.
		Collider("wallCollider", 0f, 0.5f, 12f, 5f);
		Collider("middleCollider", 0f, -1.5f, 12f, 1f);
		Collider("floorCollider", 0f, -3f, 12f, 2f);
		Collider("bottomCollider", 0f, -4.5f, 17.8f, 1f);
		Collider("leftWallCollider", -7.5f, 0f, 3f, 10f);
		Collider("rightWallCollider", 7.5f, 0f, 3f, 10f);
	}

	/// <summary>
	/// The position is the box's centre because the collider's offset stays zero, and sizes are in
	/// world units.
	/// </summary>
	static void Collider(string name, float x, float y, float width, float height)
	{
		GameObject go = new GameObject(name, typeof(BoxCollider2D));
		go.transform.position = new Vector3(x, y, 0f);
		go.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
	}

	static void Common()
	{
		new GameObject("FB", typeof(FB_Utils));
		// AudioSystem's four AudioSource fields are filled through reflection from child objects
		// with the same names.
		AudioSystem audio = new GameObject("AUDIO", typeof(AudioSystem)).GetComponent<AudioSystem>();
		foreach (string name in new[] { "music", "btnClick", "cameraClick", "delete" })
		{
			GameObject source = new GameObject(name, typeof(AudioSource));
			source.transform.SetParent(audio.transform);
			typeof(AudioSystem).GetField(name).SetValue(audio, source.GetComponent<AudioSource>());
		}
		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		// The tag is how Camera.main finds this camera.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
	}
}
