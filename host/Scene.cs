// The scene of the game, built in code (Unity's scene and prefab files are not here): Settings, the
// Controller and every part its serialized fields reference, a prefab for each pool, and the inspector
// values a scene holds (numbers, tags, colliders, text templates, button events).
#pragma warning disable SYSLIB0050 // the [Serializable]/[NonSerialized] flags are what Unity's serializer reads
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Telretor;
using Telretor.Application;
using Telretor.Application.Entities;
using Telretor.Application.Misc;
using Telretor.Application.Misc.Buttons;
using UnityEngine;
using UnityEngine.Events;
using Button = Telretor.Entities.Button;
using Generator = Telretor.Application.Generators.Plate;
using Object = UnityEngine.Object;
using Social = Telretor.Application.Misc.Buttons.Social;
using Text = Telretor.Entities.Text;

namespace Host
{
	public static class Scene
	{
		#region Inspector values

		/// <summary>Fields (owner type.field) that hold a more specific part than their type, or get one more component.</summary>
		static readonly Dictionary<string, Type> parts = new Dictionary<string, Type>
		{
			["Wheel.counter"] = typeof(DisplayWheelCounter), ["Finish.buttons.present"] = typeof(Present), ["Finish.missions"] = typeof(DisplayMission),
			["Menu.score"] = typeof(DisplayScore), ["Finish.score"] = typeof(DisplayScore), ["Revive.score"] = typeof(DisplayScore),
			["Controller.cameras.main"] = typeof(Camera), ["Controller.cameras.share"] = typeof(Camera),
			["Character.streakAnimation1"] = typeof(ParticleSystem), ["Character.streakAnimation2"] = typeof(ParticleSystem),
			["Character.trail1"] = typeof(TrailRenderer), ["Character.trail2"] = typeof(TrailRenderer),
			["Promotion.element1"] = typeof(DisplayPromotionElement), ["Promotion.element2"] = typeof(DisplayPromotionElement),
			["Promotion.element3"] = typeof(DisplayPromotionElement), ["Promotion.element4"] = typeof(DisplayPromotionElement),
			["Promotion.element5"] = typeof(DisplayPromotionElement), ["Promotion.element6"] = typeof(DisplayPromotionElement),
			["Promotion.element7"] = typeof(DisplayPromotionElement),
			["Menu.buttons.facebook"] = typeof(Social), ["Menu.buttons.twitter"] = typeof(Social), ["Menu.buttons.instagram"] = typeof(Social),
			["Finish.buttons.facebook"] = typeof(Social), ["Finish.buttons.twitter"] = typeof(Social), ["Finish.buttons.instagram"] = typeof(Social),
		};

		/// <summary>Text templates other than "^1".</summary>
		static readonly Dictionary<string, string> templates = new Dictionary<string, string>
		{
			["Present.text1"] = "NEXT IN ^1:^2", ["Present.text2"] = "FREE GIFT", ["DisplayWheelCounter.text"] = "NEXT IN ^1:^2:^3",
			["DisplayStoreSeparator.texts.count"] = "^1/^2", ["DisplayMission.progress"] = "^1/^2", ["DisplayScore.text"] = "BEST ^1", ["DisplayScoreShare.text"] = "BEST ^1",
			["Counter.texts.time"] = "+^1", ["CurrencyPromotion.texts.currency"] = "+^1", ["CurrencyPresent.texts.currency"] = "+^1", ["CurrencyMission.text"] = "+^1",
		};

		/// <summary>Nodes with autocreate: shown whenever their parent is. All others wait for the code to create them.</summary>
		static readonly HashSet<string> autocreate = new HashSet<string>
		{
			"Controller.environment", "Controller.counter", "Controller.controllers.notifications", "Environment.parent",
			"Controller.cameras.parent", "Controller.cameras.main", "Character.content", "Store.sectionContent1", "Store.sectionContent2",
			"Store.buttons.section1", "Store.buttons.section2", "More.buttons.sound", "More.buttons.music", "More.texts.sound", "More.texts.music",
			"CurrencyPromotion.texts.currency", "CurrencyPresent.texts.currency", "CurrencyMission.text", "DisplayScore.icon", "DisplayScore.text", "DisplayMission.description", "DisplayMission.progress",
			"DisplayScoreShare.icon", "DisplayScoreShare.text", "DisplayStoreSeparator.texts.name", "DisplayStoreSeparator.texts.count",
			"DisplayStoreElementState.text", "DisplayWheelCounter.text", "Controller.frames", "Controller.version", "Counter.currency", "Counter.texts.currency",
		};

		/// <summary>Click handlers that do not follow the OnName convention.</summary>
		static readonly Dictionary<string, string> handlers = new Dictionary<string, string> { ["Finish.buttons.share1"] = "OnSmallShare" };

		/// <summary>The prefab of each pool: its part, tag and box (size, and whether a trigger; none when the size is zero).</summary>
		static readonly (string pool, Type part, string tag, Vector3 size, bool trigger)[] prefabs =
		{
			("decoration1", typeof(Decoration), null, default, false), ("decoration2", typeof(Decoration), null, default, false),
			("decoration3", typeof(Decoration), null, default, false), ("decoration4", typeof(Decoration), null, default, false),
			("plate", typeof(Plate), "PLATE", default, false), ("boost", typeof(Boost), "BOOST", new Vector3(6, 80, 2), true),
			("coin", typeof(Coin), "COIN", new Vector3(1, 4, 1), true), ("trampoline", typeof(Trampoline), "TRAMPOLINE", new Vector3(4, 1, 4), false),
			("characterDecoration1", typeof(CharacterDecoration1), null, default, false), ("characterDecoration2", typeof(CharacterDecoration2), null, default, false),
			("characterDecoration3", typeof(CharacterDecoration3), null, default, false), ("currency", typeof(Node), null, default, false),
			("wheelParticle", typeof(WheelParticle), null, default, false),
			("separators", typeof(DisplayStoreSeparator), null, default, false), ("elements", typeof(DisplayStoreElement), null, default, false),
		};

		/// <summary>Gravity that fits the course: the first fall (40 down) lands on the first row, springboard jumps reach the next rows.</summary>
		public static readonly Vector3 gravity = new Vector3(0, -100, 0);

		#endregion

		/// <summary>The field name each built object was made for (the game renames some, e.g. Revive's close button).</summary>
		public static readonly Dictionary<GameObject, string> names = new Dictionary<GameObject, string>();

		/// <summary>The full-screen touch area whose pointer events steer the ball.</summary>
		public static Button touch;

		/// <summary>The controller of the scene last built.</summary>
		public static Controller controller;

		/// <summary>
		/// Resets the engine with that data folder (persistentDataPath, where PlayerPrefs live) and loads
		/// the scene: Awake and OnEnable run at the end, Start with the first frame.
		/// </summary>
		public static Controller Build(string dataPath)
		{
			Player.Reset(dataPath);
			Physics.gravity = gravity;
			names.Clear();
			Player.BeginLoad();

			GameObject settings = new GameObject("Settings");
			Settings component = settings.AddComponent<Settings>();
			controller = new GameObject("Controller").AddComponent<Controller>();
			names[controller.gameObject] = "Controller";
			controller.autocreate = true;
			Fill(controller, controller, "", 0);
			Fill(component, component, "", 0);
			controller.shareRenderTexture = new RenderTexture(540, 960, 24);

			// The camera rig: the main and share cameras hang under the node that follows the ball.
			controller.cameras.main.transform.SetParent(controller.cameras.parent.transform, false);
			controller.cameras.share.transform.SetParent(controller.cameras.parent.transform, false);

			// The framework's camera parts sit on the main camera: bloom on, blur and grayscale off until raised, and
			// culling that keeps the far course drawn. Its frame counter and version label are text objects of their own.
			GameObject camera = controller.cameras.main.gameObject;
			Telretor.Post.Bloom bloom = camera.AddComponent<Telretor.Post.Bloom>();
			bloom.intensity = 1;
			bloom.threshhold = 0.5f;
			bloom.blur = 0.5f;
			camera.AddComponent<Telretor.Post.Blur>();
			camera.AddComponent<Telretor.Post.Grayscale>();
			camera.AddComponent<Culling>();
			Child(controller, "frames", typeof(ComponentFrames), 1);
			Child(controller, "version", typeof(ComponentVersion), 1);

			// The ball: a rigid body with a box, and its trail content beside it (content follows it without turning).
			Character character = controller.character;
			character.gameObject.tag = "CHARACTER";
			character.gameObject.AddComponent<Rigidbody>();
			character.gameObject.AddComponent<BoxCollider>();
			character.content.transform.SetParent(controller.transform, false);
			character.speedStart = 25;
			character.speedMin = 20;
			character.speedDecreaseFactor = 0.2;
			character.rotationDecreaseFactor = 0.5;

			Control control = controller.control;
			control.scale = 60;
			control.factor = 6;
			control.cameraPositionRange = 10;
			control.cameraPositionFactor = 0.5f;
			control.elementPositionRange = 14;

			Generator generator = controller.generator;
			generator.distance = 400;
			generator.settings.plate = new Generator.PlateSettings { active = true, minSize = 1, maxSize = 4, size = new Vector3(6, 0.1f, 1), space = new Vector3(10, 5, 3) };
			generator.settings.decoration = new Generator.DecorationSettings { active = true, minCount = 1, maxCount = 3, space1 = 20, space2 = 10 };

			Telretor.Application.Screens.Finish finish = controller.screens.finish;
			finish.counterShareButton = 3;
			finish.counterVideoButton = 2;
			finish.counterApplication = 3;

			// The store: each section's content lies inside it; the wheel has eight prizes, the daily reward seven days.
			Telretor.Application.Screens.Store store = controller.screens.store;
			store.sectionContent1.transform.SetParent(store.section1.transform, false);
			store.sectionContent2.transform.SetParent(store.section2.transform, false);
			DisplayWheel wheel = controller.screens.wheel.wheel;
			for (int i = 0; i < 8; i++)
			{
				DisplayWheelElement element = (DisplayWheelElement)Child(wheel, "element" + (i + 1), typeof(DisplayWheelElement), 1);
				element.type = i % 2 == 0 ? DisplayWheel.Type.CURRENCY : i % 4 == 1 ? DisplayWheel.Type.BALL : DisplayWheel.Type.PLATE;
				element.parameter = i % 2 == 0 ? 50 * (i + 2) : 0;
				wheel.elements.Add(element);
			}
			Telretor.Application.Screens.Promotion promotion = controller.screens.promotion;
			for (int i = 1; i <= 7; i++)
			{
				DisplayPromotionElement day = (DisplayPromotionElement)Field(promotion, "element" + i);
				day.index = i;
				day.text1.GetComponent<UnityEngine.UI.Text>().text = "DAY " + i;
				day.text2.GetComponent<UnityEngine.UI.Text>().text = "TODAY";
			}
			// The settings screen hides its social buttons by these names; the menu's and the results' social buttons
			// carry a one-time reward badge, one key a network.
			foreach (string social in new[] { "facebook", "twitter", "instagram" })
			{
				((Button)Field(controller.screens.more.buttons, social)).name = "button." + social;
				((Social)Field(controller.screens.menu.buttons, social)).index = ((Social)Field(controller.screens.finish.buttons, social)).index = "social." + social;
			}

			foreach (var p in prefabs)
			{
				object owner = p.pool == "separators" || p.pool == "elements" ? store : controller.elements;
				GameObject prefab = Prefab(p.part, p.tag, p.size, p.trigger, owner == (object)store || p.pool == "currency" || p.pool == "wheelParticle");
				typeof(Pool).GetField("reference", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Field(owner, p.pool), prefab);
			}

			// One full-screen button for touches: down, move and up steer the ball.
			touch = (Button)Child(controller, "touch", typeof(Button), 1);
			touch.autocreate = true;
			touch.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
			Event(touch, "pointerDown").AddListener(control.OnPointerDown);
			Event(touch, "pointerMove").AddListener(control.OnPointerMove);
			Event(touch, "pointerUp").AddListener(control.OnPointerUp);

			Player.EndLoad();
			// The store lays out its tiles at load; each is named after its item (e.g. ball3, plate1) for clicks.
			foreach (DisplayStoreElement tile in store.elements.GetElements())
				names[tile.gameObject] = tile.GetItem().type.ToString().ToLower() + tile.GetItem().index;
			return controller;
		}

		#region Parts

		/// <summary>
		/// Does the inspector's work on one object (a component or a [Serializable] struct/class in it):
		/// fields of the controller's type point at the controller, empty references to components get a
		/// new child of that type, and strings, arrays, lists, events and nested structs are never null.
		/// </summary>
		static void Fill(object target, Component host, string path, int depth)
		{
			for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector)) || (f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly)
						continue;
					Type type = f.FieldType;
					object value = f.GetValue(target);
					if (type == typeof(Controller) || type == typeof(Telretor.Controllers.Controller))
						f.SetValue(target, controller);
					else if (typeof(Component).IsAssignableFrom(type))
					{
						// Sounds sit on the object that plays them; every other part is a child.
						if ((Object)value == null)
							f.SetValue(target, type == typeof(AudioSource) ? host.gameObject.AddComponent<AudioSource>() : Child(host, path + f.Name, type, depth));
					}
					else if (type.IsPrimitive || type.IsEnum || type.IsValueType && type.Assembly == typeof(Object).Assembly)
						continue;
					else if (type == typeof(string) || type.IsArray || typeof(IList).IsAssignableFrom(type) || typeof(UnityEventBase).IsAssignableFrom(type))
						f.SetValue(target, value ?? (type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type)));
					else if ((type.Attributes & TypeAttributes.Serializable) != 0 && type.Assembly != typeof(Object).Assembly && !(type.Namespace ?? "").StartsWith("System") && depth < 8)
					{
						value = value ?? Activator.CreateInstance(type);
						Fill(value, host, path + f.Name + ".", depth + 1);
						f.SetValue(target, value);
					}
				}
		}

		/// <summary>
		/// A new child object named after the field, with a component of that type and what the code reads
		/// back from it: UI parts (screens, popups and all below them) a RectTransform and an Image, world
		/// nodes a MeshRenderer, texts a UI Text with their template, buttons their events and a label.
		/// </summary>
		static Component Child(Component owner, string path, Type type, int depth)
		{
			string key = owner.GetType().Name + "." + path, field = path.Substring(path.LastIndexOf('.') + 1);
			parts.TryGetValue(key, out Type part);
			GameObject go = new GameObject(field);
			names[go] = field;
			bool ui = owner.transform is RectTransform || typeof(Telretor.Screens.Screen).IsAssignableFrom(type) || typeof(Telretor.Popups.Popup).IsAssignableFrom(type);
			if (ui)
				go.AddComponent<RectTransform>();
			go.transform.SetParent(owner.transform, false);
			Component c = go.AddComponent(part != null && type.IsAssignableFrom(part) ? part : type);
			if (part != null && !type.IsAssignableFrom(part))
				go.AddComponent(part);
			if (c is Text text)
			{
				text.parameter = templates.TryGetValue(key, out string template) ? template : "^1";
				go.AddComponent<UnityEngine.UI.Text>().text = template != null && !template.Contains('^') ? template : field == "text" ? owner.name : field;
			}
			else if (c is Node)
				go.AddComponent(ui ? typeof(UnityEngine.UI.Image) : typeof(MeshRenderer));
			if (c is Node node)
				node.autocreate = autocreate.Contains(key);
			Fill(c, c, "", depth + 1);
			if (c is Button button)
			{
				MethodInfo handler = owner.GetType().GetMethod(handlers.TryGetValue(key, out string name) ? name : "On" + char.ToUpper(field[0]) + field.Substring(1), BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
				if (handler != null)
					Event(button, "pointerClick").AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), owner, handler));
				if (go.GetComponentInChildren<Text>(true) == null)
				{
					Text label = (Text)Child(button, "label", typeof(Text), depth + 1);
					label.autocreate = true;
					label.GetComponent<UnityEngine.UI.Text>().text = field;
				}
			}
			return c;
		}

		/// <summary>An inactive template object for a pool, with its tag and collider; the pool copies it.</summary>
		static GameObject Prefab(Type type, string tag, Vector3 size, bool trigger, bool ui)
		{
			GameObject go = new GameObject(char.ToLower(type.Name[0]) + type.Name.Substring(1));
			go.SetActive(false);
			names[go] = go.name;
			if (ui)
				go.AddComponent<RectTransform>();
			Component c = go.AddComponent(type);
			go.AddComponent(ui ? typeof(UnityEngine.UI.Image) : typeof(MeshRenderer));
			if (tag != null)
				go.tag = tag;
			if (size != Vector3.zero)
				Box(go, size, trigger);
			if (c is Plate plate)
			{
				// The plate's boxes are sized when it is laid out: the lower one is solid (the ball rests on
				// it), the upper one a trigger whose entry is the landing.
				plate.collider1 = go.AddComponent<BoxCollider>();
				plate.collider2 = go.AddComponent<BoxCollider>();
				plate.collider2.isTrigger = true;
			}
			Fill(c, c, "", 1);
			if (c is Plate p)
			{
				p.springboard.gameObject.tag = "SPRINGBOARD";
				Box(p.springboard.gameObject, new Vector3(6, 80, 2), true);
				p.boost.gameObject.tag = "BOOST";
				Box(p.boost.gameObject, new Vector3(6, 80, 2), true);
			}
			else if (c is WheelParticle particle)
				particle.sprites.Add(Resources.Load<Sprite>("particle"));
			else if (c is DisplayStoreSeparator separator)
			{
				// The store hides the first four children of every tile and separator.
				Child(separator, "decoration1", typeof(Node), 2);
				Child(separator, "decoration2", typeof(Node), 2);
			}
			return go;
		}

		static void Box(GameObject go, Vector3 size, bool trigger)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = trigger;
		}

		static UnityEvent Event(Button button, string name) => (UnityEvent)typeof(Button).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(button);

		static object Field(object owner, string name) => owner.GetType().GetField(name).GetValue(owner);

		#endregion
	}
}
