// The host's part: the scenes and prefabs that the engine would load from the game's own assets,
// built as tables of the scripts each object holds, and the input commands of the start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	// Array fields the scenes fill with this many placeholders, named field[i].
	private static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
	{
		{ "heartFull", ConfigData.HEART_MAX_COUNT }, { "heartEmpty", ConfigData.HEART_MAX_COUNT },
		{ "btnNoGreen", 2 }, { "btnBooster", 2 }, { "btnTensec", 2 }, { "spriteCharges", 4 },
		{ "warningUI", 2 }, { "rankBarObjects", 2 }, { "blockSprites", 4 },
		{ "textNames", 3 }, { "textScores", 3 }, { "texturePhotos", 3 }, { "spriteMys", 3 }, { "spriteRivals", 3 },
	};

	/// <summary>
	/// These are the scripts that Fill may hand to an empty field of their type. Fill takes the
	/// first match in this list, so when two scripts of one type are known, the one added earlier
	/// wins. The list is cleared for each scene and prefab, so references never cross between them.
	/// </summary>
	private static List<Component> s_known = new List<Component>();
	/// <summary>
	/// Holds the scripts whose empty public fields are still to be filled, in the order they were
	/// added. Placeholders that are game scripts join the queue while Fill drains it, so their own
	/// fields are filled in the same pass.
	/// </summary>
	private static Queue<Component> s_toFill = new Queue<Component>();

	/// <summary>
	/// Hands the scene table to the engine and registers the prefabs that Resources.Load finds.
	/// </summary>
	public static void Install()
	{
		// From here on, Build makes the scene for each name the engine loads. The prefabs below
		// are built now, each with its own cleared s_known.
		Engine.SceneLoader = Build;
		Prefab( "AudioObject", typeof( AudioManager ) );
		Prefab( "ParseApi", typeof( ParseApi ) );
		Prefab( "PlayCountManager", typeof( PlayCountManager ) );
		Prefab( "PurchaseManager", typeof( PurchaseManager ) );
		Prefab( "Common/CommonData", typeof( CommonData ) );
	}

	private static void Prefab( string path, Type script )
	{
		s_known.Clear();
		// The object takes the last part of the path as its name, so "Common/CommonData" makes an
		// object named CommonData, while the table key stays the full path that Resources.Load is
		// given.
		GameObject root = Engine.NewAsset( path.Split( '/' ).Last() );
		Add( root, script );
		// Filling before registering means the stored prefab already holds its placeholders.
		Fill();
		Resources.Prefabs[path] = root;
	}

	private static void Build( string scene )
	{
		// Clearing here keeps the scripts of an earlier scene or prefab out of this scene's field
		// matches.
		s_known.Clear();
		List<GameObject> roots = new List<GameObject>();
		switch( scene )
		{
			case "Logo":
				roots.Add( Root( "Logo", typeof( Logo ) ) );
				roots.Add( Root( "PushManager", typeof( PushManager ) ) );
				break;
			case "Initialize":
				roots.Add( Root( "Initialize", typeof( Initialize ) ) );
				roots.Add( Root( "PushManager", typeof( PushManager ) ) );
				break;
			case "MAINMENU":
				BuildMainmenu( roots );
				break;
			case "MAINGAME":
				BuildMaingame( roots );
				break;
			case "REQUEST":
				BuildRequest( roots );
				break;
			// These two scenes hold no objects: nothing is queued, Fill does nothing and the
			// engine is handed an empty root array.
			case "SETTING":
			case "SHOP":
				break;
			// The match is exact and case-sensitive, so a name such as "mainmenu" throws.
			default:
				throw new ArgumentException( "no scene " + scene );
		}
		// Fill runs after every root is added, so a field may resolve to a script made later in
		// the same scene. Awaken comes after Fill, so scripts wake with their fields already set.
		Fill();
		Engine.Awaken( roots.ToArray() );
	}

	private static void BuildMainmenu( List<GameObject> roots )
	{
		GameObject menu = Root( "Mainmenu", typeof( Mainmenu ) );
		Mainmenu mainmenu = menu.GetComponent<Mainmenu>();
		// The popup is created inactive. The buttons placed under it below get paths such as
		// addButtonsPopup/btnSetting, the form that Click and Show use.
		mainmenu.addButtonsPopup = Child( menu, "addButtonsPopup", false );
		Place( mainmenu, mainmenu.addButtonsPopup, "btnAddButtonsPopupClose", "btnSetting", "btnFacebook" );
		// This popup is added as a known script, so any other empty DailyMissionPopup field in
		// this scene gets this one rather than a new placeholder.
		mainmenu.dailyMissionPopup = Add( Child( menu, "dailyMissionPopup", false ), typeof( DailyMissionPopup ) ) as DailyMissionPopup;
		// The slide tween between the menu and item groups; a button in each group plays it.
		Place( mainmenu, menu, "groupMenuButton", "groupItemButton" );
		UITweener slide = Child( menu, "slideTween" ).AddComponent<UITweener>();
		slide.eventReceiver = menu;
		// groupMenuButton and groupItemButton are set by the Place call above, which has to come
		// first because Child needs an existing parent object.
		UIEventListener.Get( Child( mainmenu.groupMenuButton, "btnItemGroupOpen" ) ).onClick += go => slide.Play( true );
		UIEventListener.Get( Child( mainmenu.groupItemButton, "btnItemGroupClose" ) ).onClick += go => slide.Play( false );
		roots.Add( menu );

		GameObject item = Root( "MainmenuItem", typeof( MainmenuItem ) );
		// Clips returns the Animation it added, which holds a single one-second state named
		// levelup.
		item.GetComponent<MainmenuItem>().animationLevelUp = Clips( Child( item, "animationLevelUp" ), "levelup" );
		roots.Add( item );

		GameObject panel = Root( "PanelMainmenu", typeof( PanelMainmenu ) );
		// This PanelRank is known, so the RankOneObject row added next finds it for any empty
		// field of that type.
		PanelRank rank = Add( Child( panel, "panelRank" ), typeof( PanelRank ) ) as PanelRank;
		rank.originalRankOneObject = Child( panel, "RankOneObject" );
		// Passing false keeps this template row out of s_known, so no other field is given it. It
		// is still queued, so its own empty fields get filled.
		Add( rank.originalRankOneObject, typeof( RankOneObject ), false );
		rank.originalRankOneObject.transform.position = ConfigData.HIDE_POSITION;
		roots.Add( panel );

		GameObject popup = Root( "PopupManager", typeof( PopupManager ) );
		PopupManager popupManager = popup.GetComponent<PopupManager>();
		popupManager.rootPopup = Child( popup, "rootPopup", false );
		// These controls sit under rootPopup, so their paths run through it, for example
		// rootPopup/btnOk.
		Place( popupManager, popupManager.rootPopup, "textMsg", "btnOkCenter", "btnOk", "btnCancel", "btnShop",
			"btnLogin", "btnInvite", "spriteNotEnoughCloth", "spriteFail" );
		roots.Add( popup );

		roots.Add( Root( "GameReviewManager", typeof( GameReviewManager ) ) );
	}

	private static void BuildRequest( List<GameObject> roots )
	{
		GameObject root = Root( "Message", typeof( Message ) );
		Message message = root.GetComponent<Message>();
		// The row the list copies stands in the scene, out of view, so it already knows its Message.
		message.originalMessageOneObject = Child( root, "MessageOneObject" );
		Add( message.originalMessageOneObject, typeof( MessageOneObject ), false );
		message.originalMessageOneObject.transform.position = ConfigData.HIDE_POSITION;
		message.uiGrid = Add( Child( root, "uiGrid" ), typeof( UIGrid ) ) as UIGrid;
		// The scroll root is the grid's own transform, so the scroll root and the grid are one
		// object.
		message.uiScrollRoot = message.uiGrid.transform;
		roots.Add( root );
	}

	/// <summary>
	/// Twelve clip names in three groups of four, handed to the hero's animated sprite.
	/// </summary>
	private static readonly string[] HeroClips =
	{
		"UpCharacter", "UpRightCharacter", "DownCharacter", "DownRightCharacter",
		"BlueUpCharacter", "BlueUpRightCharacter", "BlueDownCharacter", "BlueDownRightCharacter",
		"RedUpCharacter", "RedUpRightCharacter", "RedDownCharacter", "RedDownRightCharacter",
	};

	private static void BuildMaingame( List<GameObject> roots )
	{
		// The view is y -2..58 at the start; heights are world units, a block every 5.
		GameObject cameraObject = Root( "GameCamera", typeof( Camera ), typeof( CameraResolution ) );
		// Unity's Camera.main looks up the camera that carries the MainCamera tag.
		cameraObject.tag = "MainCamera";
		cameraObject.GetComponent<Camera>().orthographicSize = 30f;
		// A centre at y 28 with a half-height of 30 gives the view from -2 to 58. The z value of
		// -10 puts the camera on the near side of the hero and the blocks, which sit at z -1.
		cameraObject.transform.position = new Vector3( 0f, 28f, -10f );
		roots.Add( cameraObject );

		GameObject game = Root( "Maingame", typeof( Maingame ) );
		Maingame maingame = game.GetComponent<Maingame>();
		maingame.panelPause = Add( Child( game, "panelPause", false ), typeof( PanelPause ) ) as PanelPause;
		Clips( maingame.panelPause.gameObject, "PanelPause" );
		Place( maingame, maingame.panelPause.gameObject, "btnResume", "btnExit" );
		// Unlike the other panels here, panelResult is made active.
		maingame.panelResult = Add( Child( game, "panelResult" ), typeof( ResultPanel ) ) as ResultPanel;
		Place( maingame, maingame.panelResult.gameObject, "btnResultShare", "btnResultOk" );
		maingame.panelChangeRank = Add( Child( game, "panelChangeRank", false ), typeof( PanelChangeRank ) ) as PanelChangeRank;
		Place( maingame, maingame.panelChangeRank.gameObject, "btnChangeRankShare", "btnChangeRankOk" );
		maingame.panelWinners = Add( Child( game, "panelWinners", false ), typeof( PanelWinners ) ) as PanelWinners;
		Place( maingame, maingame.panelWinners.gameObject, "btnWinnersShare", "btnWinnersOk" );
		maingame.readyGo = Add( Child( game, "readyGo", false ), typeof( ReadyGo ) ) as ReadyGo;
		roots.Add( game );

		// All three scripts go through Add, so each is known, and an empty field of its type
		// elsewhere in the scene gets this hero's script when Fill runs.
		GameObject hero = Root( "Hero", typeof( MainCharacter ), typeof( MainCharacterController ), typeof( tk2dAnimatedSprite ) );
		hero.transform.position = new Vector3( 0f, 0f, -1f );
		hero.GetComponent<tk2dAnimatedSprite>().clipNames = HeroClips;
		// This is set before Fill runs, so Fill skips animationCharacter instead of making a blank
		// tk2dAnimatedSprite for it.
		hero.GetComponent<MainCharacter>().animationCharacter = hero.GetComponent<tk2dAnimatedSprite>();
		roots.Add( hero );

		// Items sit 1 unit above the block they come with, so a falling hero takes them and lands.
		GameObject items = Root( "ItemsManager", typeof( ItemsManager ) );
		for( int i = 0; i < 8; ++i )
		{
			GameObject item = Child( items, "Item" + i );
			item.AddComponent<ItemObject>().itemIndex = i;
			// The box spans y 1.5 to 4.0 above the item's origin (2.75 ± 1.25), while a block's
			// box tops out at 0.5 (0 + 1/2), which leaves the gap of 1 unit.
			Box( item, new Vector3( 0f, 2.75f, 0f ), new Vector3( 10f, 2.5f, 10f ) );
		}
		GameObject poster = Child( items, "ItemPoster" );
		poster.AddComponent<ItemPoster>();
		// The poster sprite's object also gets a Renderer.
		Child( poster, "poster" ).AddComponent<tk2dSprite>().gameObject.AddComponent<Renderer>();
		roots.Add( items );

		GameObject blocks = Root( "BlocksManager", typeof( BlocksManager ) );
		for( int i = 0; i < 16; ++i )
		{
			GameObject block = Child( blocks, "Block" + i );
			block.tag = "Block";
			block.transform.position = new Vector3( 0f, 0f, -1f );
			// Passing false keeps these sixteen blocks out of s_known, so an empty BlockObject
			// field elsewhere is given the angel line's BlockObject, which is known, instead.
			Add( block, typeof( BlockObject ), false );
			// Each block's box is 40 wide and 1 tall, centred on the block, so its top is at +0.5.
			Box( block, Vector3.zero, new Vector3( 40f, 1f, 10f ) );
			Clips( block, "BlockJump" );
		}
		roots.Add( blocks );

		// The angel line's top is y 0, where the hero starts.
		GameObject angel = Root( "AngelLine", typeof( AngelLineEffector ), typeof( BlockObject ) );
		angel.tag = "Block";
		// A centre at y -1 with a height of 2 spans -2 to 0, so the top meets the hero's start at
		// y 0. The box is 300 wide, far wider than a 40-wide block.
		angel.transform.position = new Vector3( 0f, -1f, -1f );
		Box( angel, Vector3.zero, new Vector3( 300f, 2f, 10f ) );
		Clips( angel, "AngelBlock" );
		roots.Add( angel );

		roots.Add( Root( "DaynightManager", typeof( DaynightManager ) ) );
		roots.Add( Root( "WeatherManager", typeof( WeatherManager ) ) );
		GameObject rain = Root( "RainObject", typeof( RainObject ) );
		// This makes five rain sprites, named rain0 to rain4.
		for( int i = 0; i < 5; ++i ) Child( rain, "rain" + i ).AddComponent<tk2dSprite>();
		roots.Add( rain );

		roots.Add( Root( "PanelMaingame", typeof( PanelMaingame ) ) );
		GameObject bar = Root( "PanelRankBar", typeof( PanelRankBar ) );
		PanelRankBar rankBar = bar.GetComponent<PanelRankBar>();
		rankBar.bottomTransform = Child( bar, "bottom" ).transform;
		rankBar.topTransform = Child( bar, "top" ).transform;
		// The top marker sits at world y 100; bottom is left where Child put it.
		rankBar.topTransform.position = new Vector3( 0f, 100f, 0f );
		// The pins are kept out of s_known, like the blocks, but they are still queued, so their
		// own fields are filled.
		for( int i = 0; i < 5; ++i ) Add( Child( bar, "pin" + i ), typeof( RankBarPinObject ), false );
		roots.Add( bar );

		roots.Add( Root( "PanelDailyMissionInfo", typeof( PanelDailyMissionInfo ) ) );
		roots.Add( Root( "BGObject", typeof( BGObject ) ) );

		// This Fill has to run before the loop below. The WarningUI, DailyMissionInfo and
		// RankBarOneObject scripts, and a rank row's empty animationObject, exist only once Fill
		// has made them as placeholders. Clips adds no scripts, so Build's own Fill afterwards
		// finds the queue empty.
		Fill();
		foreach( Component c in s_known )
		{
			if( c is WarningUI ) Clips( c.gameObject, "Warning" );
			if( c is DailyMissionInfo ) Clips( c.gameObject, "dailymissioninfo", "dailymissioninfocleared" );
			// The clips go on the row's animationObject, which Fill has just set if it was empty,
			// not on the row itself.
			if( c is RankBarOneObject ) Clips( ( (RankBarOneObject)c ).animationObject, "RankBarIn", "RankBarOut" );
		}
	}

	private static void Box( GameObject go, Vector3 center, Vector3 size )
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
	}

	/// <summary>
	/// An Animation with one-second states of these names.
	/// </summary>
	private static Animation Clips( GameObject go, params string[] names )
	{
		Animation animation = go.AddComponent<Animation>();
		foreach( string name in names )
		{
			AnimationClip clip = new AnimationClip();
			// Each state is one second long, and the clip holds no curves.
			clip.length = 1f;
			animation.AddClip( clip, name );
		}
		return animation;
	}

	private static GameObject Root( string name, params Type[] scripts )
	{
		// Every script goes through Add, so all root scripts are known and queued.
		GameObject root = Engine.NewAsset( name );
		foreach( Type script in scripts )
		{
			Add( root, script );
		}
		return root;
	}

	public static GameObject Child( GameObject parent, string name, bool active = true )
	{
		GameObject go = new GameObject( name );
		go.transform.parent = parent.transform;
		go.SetActive( active );
		return go;
	}

	/// <summary>
	/// Adds a script the scene holds: fields of its type elsewhere in the scene get this one (not a
	/// row that the scene copies).
	/// </summary>
	private static Component Add( GameObject go, Type script, bool known = true )
	{
		// Passing known as false only stops other fields from reusing this script. It is queued
		// either way, so its own empty fields are always filled.
		Component component = go.AddComponent( script );
		if( known ) s_known.Add( component );
		s_toFill.Enqueue( component );
		return component;
	}

	/// <summary>
	/// Makes the placeholders of the named fields under the given parent instead of the script's own object.
	/// </summary>
	private static void Place( Component owner, GameObject parent, params string[] fields )
	{
		foreach( string name in fields )
		{
			// GetField finds only public fields, so a name with no such field gives null and the
			// next line throws. Place runs before Fill, so the fields it sets are no longer null
			// and Fill skips them.
			FieldInfo field = owner.GetType().GetField( name );
			field.SetValue( owner, Placeholder( field.FieldType, parent, name ) );
		}
	}

	private static bool IsGameScript( Type type )
	{
		// For example, PanelRank passes this test, while UILabel and tk2dSprite do not. Only types
		// that pass go through Add in Placeholder, so only they are reused and have their own
		// fields filled.
		return typeof( MonoBehaviour ).IsAssignableFrom( type ) && type.Namespace == null &&
			!type.Name.StartsWith( "UI" ) && !type.Name.StartsWith( "tk2d" );
	}

	/// <summary>
	/// Every reference field a scene leaves empty gets the scene's script of its type, or a blank
	/// placeholder of its type named after the field.
	/// </summary>
	private static void Fill()
	{
		while( s_toFill.Count > 0 )
		{
			Component component = s_toFill.Dequeue();
			foreach( FieldInfo field in component.GetType().GetFields( BindingFlags.Public | BindingFlags.Instance ) )
			{
				// Fields that are already set, by Place or directly, are skipped. Value-type
				// fields never read as null, so they are skipped as well.
				if( field.GetValue( component ) != null ) continue;
				Type type = field.FieldType;
				if( type.IsArray )
				{
					int length;
					// Arrays whose names are not in ArrayLengths stay null. Listed arrays always
					// get fresh placeholders, never known scripts: textNames, for example, gets
					// three elements named textNames[0] to textNames[2] under the script's object.
					if( !ArrayLengths.TryGetValue( field.Name, out length ) ) continue;
					Array array = Array.CreateInstance( type.GetElementType(), length );
					for( int i = 0; i < length; ++i )
					{
						array.SetValue( Placeholder( type.GetElementType(), component.gameObject, field.Name + "[" + i + "]" ), i );
					}
					field.SetValue( component, array );
					continue;
				}
				// A script is never given itself. One match is reused by every field of its type,
				// so two empty PanelRank fields both get the same PanelRank.
				Component known = s_known.FirstOrDefault( c => type.IsInstanceOfType( c ) && c != component );
				// With no match, the placeholder takes the field's name, so it appears in paths as
				// parent/field.
				field.SetValue( component, known != null ? known : Placeholder( type, component.gameObject, field.Name ) );
			}
		}
	}

	private static object Placeholder( Type type, GameObject parent, string name )
	{
		if( type == typeof( GameObject ) ) return Child( parent, name );
		if( type == typeof( Transform ) ) return Child( parent, name ).transform;
		// 44100 samples at 44100 Hz on one channel make one second of clip.
		if( type == typeof( AudioClip ) ) return AudioClip.Create( name, 44100, 1, 44100, false );
		// A texture is looked up by the field's name rather than made.
		if( type == typeof( Texture ) ) return Resources.Load( name );
		if( type == typeof( Material ) ) return new Material();
		// Fields of other types that are not components, such as strings, are set to null.
		if( !typeof( Component ).IsAssignableFrom( type ) ) return null;
		GameObject go = Child( parent, name );
		// A game-script placeholder is known and queued, so a later empty field of its type reuses
		// it, and its own fields are filled before Fill returns.
		if( IsGameScript( type ) ) return Add( go, type );
		// Other components are added bare: they are never known and never filled.
		return go.AddComponent( type );
	}

	/// <summary>
	/// One input command of the start: wait, click, key, tilt, touch, release, pause, resume, show.
	/// </summary>
	public static void Command( string[] words )
	{
		// words[0] picks the command. A command missing its arguments throws when they are read,
		// while an unknown command is only printed.
		switch( words[0] )
		{
			case "wait":
				// For example, "wait 0.5" runs the engine for that long. The invariant culture
				// makes the dot the decimal mark whatever the system locale is.
				Engine.Run( float.Parse( words[1], CultureInfo.InvariantCulture ) );
				break;
			case "click":
				Click( words[1] );
				// Click, key and resume each run one engine step right away; tilt, touch and
				// release only set input state, which takes effect in later steps.
				Engine.Step();
				break;
			case "key":
				// The key is always Escape, and any further words are ignored.
				Input.PressKey( KeyCode.Escape );
				Engine.Step();
				break;
			case "tilt":
				// Only x is set from the argument; y and z are set to 0.
				Input.acceleration = new Vector3( float.Parse( words[1], CultureInfo.InvariantCulture ), 0f, 0f );
				break;
			case "touch":
				Input.mousePosition = new Vector3( float.Parse( words[1], CultureInfo.InvariantCulture ), float.Parse( words[2], CultureInfo.InvariantCulture ), 0f );
				// The button stays held until a release command.
				Input.SetMouseButton( true );
				break;
			case "release":
				Input.SetMouseButton( false );
				break;
			case "pause":
				Engine.Pause( true );
				break;
			case "resume":
				Engine.Pause( false );
				Engine.Step();
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine( "unknown command: " + words[0] );
				break;
		}
	}

	/// <summary>
	/// Sends the click to the active object of that name (or parent/name, as show prints it); the
	/// latest made wins.
	/// </summary>
	public static bool Click( string name )
	{
		// PathEndsWith lets either a bare name or a parent/name path match. Objects that are not
		// active in the hierarchy are passed over.
		GameObject target = Engine.Objects.LastOrDefault( go => go.activeInHierarchy && PathEndsWith( go, name ) );
		if( target == null )
		{
			Console.WriteLine( "no active object " + name );
			// Finding no object prints a message and returns false rather than throwing, so a run
			// of commands goes on.
			return false;
		}
		target.SendMessage( "OnClick" );
		return true;
	}

	private static bool PathEndsWith( GameObject go, string path )
	{
		string[] names = path.Split( '/' );
		Transform t = go.transform;
		// Names are compared from the last part of the path upward through the parents, so
		// "rootPopup/btnOk" needs an object named btnOk whose parent is named rootPopup. Ancestors
		// above the path are not checked, and a path longer than the parent chain fails once t
		// becomes null.
		for( int i = names.Length - 1; i >= 0; --i, t = t.parent )
		{
			if( t == null || t.gameObject.name != names[i] ) return false;
		}
		return true;
	}

	public static void Show()
	{
		Console.WriteLine( "scene: " + Engine.CurrentScene );
		foreach( GameObject go in Engine.Objects.Where( o => o.activeInHierarchy ) )
		{
			foreach( UILabel label in go.GetComponents<UILabel>() )
			{
				// Only the direct parent is printed, which is the form Click accepts. Newlines are
				// escaped so that each label stays on one line, and a null text prints as empty.
				string parent = go.transform.parent != null ? go.transform.parent.name + "/" : "";
				Console.WriteLine( "  " + parent + go.name + ": " + ( label.text ?? "" ).Replace( "\n", "\\n" ) );
			}
		}
	}
}
