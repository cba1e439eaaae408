/*
 * Each test constructs the server first and passes its port to ElviTec_Network; Dispose logs out
 * before stopping it. EnterShop builds the scene, funds and saves the wallet, starts the modules,
 * then switches to the shop state. Tests then press buttons with TapUi and inspect the shop
 * through Page, Shown, Shows, Saved and Text.
 */
using System.Reflection;
using UnityEngine;

namespace Game.Tests
{
	// Base of the shop tests (jobs 34-39): the objects the menu scene holds for the shop, the game's
	// service objects, and the stand-in server on a free loopback port. Entry is the game's own:
	// MainLoop's Main starts the handlers, then GameStateHandler switches to GAME_STATE_CHANGESHOP.
	public abstract class ShopTest : GameTest
	{
		/// <summary>
		/// Each test instance owns its own server, started in the constructor and stopped in
		/// Dispose.
		/// </summary>
		protected readonly GameServer.Server Server = new GameServer.Server();
		protected Camera UiCam;
		protected Camera MeshCam;

		protected ShopTest()
		{
			Server.Verbose = false;
			Server.Notice = string.Empty;
			// Start returns the port it bound, and the network client is pointed at that port
			// before any shop code runs.
			ElviTec_Network.ServerPort = Server.Start();
		}

		public override void Dispose()
		{
			// Logging out happens while the server is still running, and the base cleanup runs
			// last.
			ElviTec_Network.Instance().LogOut();
			Server.Stop();
			base.Dispose();
		}

		protected static ShopStateHandler Shop
		{
			get { return Singleton<ShopStateHandler>.Instance; }
		}

		protected static T Page<T>(ShopStateHandler.SHOPSTATE page) where T : StateBase
		{
			// Casts whatever state is registered for that page; asking for the wrong T throws
			// InvalidCastException.
			return (T)Shop.GetShopState(page);
		}

		// Builds the scene and the shop, runs Main's start, then enters the shop.
		protected void EnterShop(ANDROID_MARKET market = ANDROID_MARKET.GOOGLE_GLOBAL, int coins = 0)
		{
			new GameObject("Platform").AddComponent<Platform>().androidMarket = market;
			new GameObject("TextDB").AddComponent<TextDB>();
			GameObject data = new GameObject("GameData");
			data.AddComponent<BagData>();
			data.AddComponent<PlayData>();
			data.AddComponent<InAppData>();
			new GameObject("IAP").AddComponent<IAP>();
			new GameObject("EtceteraEventListener_iOS").AddComponent<EtceteraEventListener_iOS>();
			new GameObject("FlurryManager").AddComponent<FlurryManager>();
			new GameObject("OpenFeintManager").AddComponent<OpenFeintManager>();
			new GameObject("TapjoyManager").AddComponent<TapjoyManager>();
			new GameObject("Tnk").AddComponent<TnkManager>();
			new GameObject("_MainMenuProcess").AddComponent<MainMenuProcess>();
			BuildShopUi();
			MainLoop();
			Frames(1);
			// The wallet the player comes with.
			BagData.Instance().AddCoin(coins);
			BagData.Instance().SaveBagData();
			// What the logo's ModuleInit starts.
			TapjoyManager.Instance().TapjoyInit();
			FlurryManager.Instance().FlurryInit();
			OpenFeintManager.Instance().OpenFeintInit();
			// Switching state comes after the module inits, so the shop opens with them already
			// running.
			States.SwitchState(GameStateHandler.GAMESTATE.GAME_STATE_CHANGESHOP);
			Frames(3);
		}

		void BuildShopUi()
		{
			UiCam = UiCamera("UiCamera");
			MeshCam = UiCamera("MeshUiCamera");
			// MeshCam sits 5000 units along x, where PickCharic is placed with a 400 by 400 box,
			// so only MeshCam sees it; TapUi picks that camera for it.
			MeshCam.transform.position = new Vector3(5000, 0, 0);
			UiButton("PickCharic", null, 5000, 0).GetComponent<BoxCollider>().size = new Vector3(400, 400, 1);

			GameObject ninja = new GameObject("NinjaCharic");
			foreach (string n in new[] { "NinjaZin", "DogNinja", "SnakeNinja" })
				Child(n, ninja).transform.eulerAngles = new Vector3(0, 180, 0);
			Child("dog", GameObject.Find("DogNinja")).AddComponent<MeshRenderer>();
			Child("Snake_Mesh_Select", GameObject.Find("SnakeNinja")).AddComponent<MeshRenderer>();
			Parent("ChangeCharic", "frame");
			Parent("SelectCharicUI", "CharicLock");
			Parent("CharicName", "ZinIcon", "AkiraIcon", "SnakeIcon", "ZinIcon_main", "AkiraIcon_main", "SnakeIcon_main");
			Parent("CharicIcon", "ZinIcon", "AkiraIcon", "SnakeIcon", "SilhouetteIcon");
			string[] items = { "Invincible10Item", "Invincible5Item", "GhostShoes10Item", "GhostShoes5Item", "FastShoes12Item", "FastShoes7Item", "Mantle10Item", "Mantle5Item" };
			Parent("EquipItem", items);
			Parent("ChangeItem", items);

			GameObject icons = new GameObject("ShopIconUI");
			string[] tabs = { "shop_character_icon", "item", "shop_coin_icon", "shop_trap_icon" };
			for (int i = 0; i < tabs.Length; i++)
				UiButton(tabs[i], icons, -400 + 100 * i, 250);
			GameObject select = Child("SelectIcon", icons);
			foreach (string t in tabs)
				Child(t + "_red", select);

			GameObject baseUi = new GameObject("ShopBaseUI");
			UiButton("Shop_button_play", baseUi, 400, -250);
			UiButton("button_back", baseUi, -400, -250);
			UiButton("shop_buy", baseUi, 200, -250);
			UiButton("shop_equip", baseUi, 100, -250);
			UiButton("free_coin", baseUi, 0, -250);

			foreach (string page in new[] { "CharicBase", "ItemBase", "CoinBase", "StarBase" })
			{
				GameObject p = Parent(page, "dollar");
				UiButton("PreItemTypeCube", p, -200, 0);
				UiButton("NextItemTypeCube", p, 200, 0);
				if (page == "CoinBase")
					Child("shop_coin", p);
			}
			UiButton("getCoin", new GameObject("TapjoyCoin"), 0, 100);
			// Every page starts hidden; the shop's states show them.
			foreach (string hidden in new[] { "ItemBase", "CoinBase", "StarBase", "TapjoyCoin", "EquipItem", "ChangeItem", "SelectIcon" })
				foreach (Transform c in GameObject.Find(hidden).transform)
					c.gameObject.SetActiveRecursively(false);
		}

		static GameObject Child(string name, GameObject parent)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}

		static GameObject Parent(string name, params string[] children)
		{
			GameObject go = new GameObject(name);
			foreach (string c in children)
				Child(c, go);
			return go;
		}

		// Taps the active object of that name (the button the player sees).
		protected void TapUi(string name)
		{
			// GameObject.Find returns only active objects, so a hidden button cannot be tapped by
			// name.
			TapObject(name == "PickCharic" ? MeshCam : UiCam, GameObject.Find(name));
		}

		// The number a ShowNumberTexture field of a state shows: the digit textures of its shown planes.
		protected static int Shown(object state, string field)
		{
			// Reads the state's non-public instance field by reflection; a wrong field name gives
			// a null FieldInfo and fails on GetValue.
			ShowNumberTexture number = (ShowNumberTexture)state.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(state);
			string digits = string.Empty;
			// Checks PlaneText1 to PlaneText6 and keeps only the active planes. Each texture name,
			// with the length of "number_0" cut from its front, is appended as a digit, so
			// number_05 adds "5". With no active plane the string stays empty and int.Parse
			// throws.
			for (int i = 1; i <= 6; i++)
			{
				Transform plane = number.GetNumberGameObject().transform.Find("PlaneText" + i);
				if (plane.gameObject.active)
					digits += plane.renderer.material.mainTexture.name.Substring("number_0".Length);
			}
			return int.Parse(digits);
		}

		protected static bool Shows(string parent, string child)
		{
			// The parent must be active for GameObject.Find; Transform.Find then reaches the child
			// even when that child is inactive.
			Transform t = GameObject.Find(parent).transform.Find(child);
			return t.gameObject.active;
		}

		protected string Saved(string file)
		{
			// Reads a save file from SaveDir as text, so tests can check what the game wrote.
			return System.IO.File.ReadAllText(System.IO.Path.Combine(SaveDir, file));
		}

		protected static string Text(int id)
		{
			return TextDB.Instance().GetString(id);
		}
	}
}
