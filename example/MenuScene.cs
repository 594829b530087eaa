// The host's part: the Menu scene, made in code in place of Unity's scene file. It holds what the game's
// scripts find by path or name (/Main, /Resources/Icons, /Canvas/<panel>) and every panel with its public
// fields wired in the shapes the scripts assume (array lengths, child indexes, parent chains), and the
// buttons' onClick listeners that the Inspector held. Art is blank: sprites only have names.
using System;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static class MenuScene
{
	/// <summary>The character icons: the 8 playable characters (PlayerData.PLAYER_TYPE; Zombie has no icon), then the 4 guardians (ids 8-11).</summary>
	public static readonly string[] CharacterNames = {
		"Knight", "Wizard", "Elven", "Barbarian", "Skeleton_knight", "Skeleton_archer", "Skeleton_mage",
		"Death_knight", "Golem", "Plant", "Cactus", "Ghost" };

	/// <summary>The scenario icons, for scenarios 1 to 4 (their match music names them).</summary>
	public static readonly string[] ScenarioNames = { "Fortress", "Woods", "Desert", "Graveyard" };

	public static void Build()
	{
		// /Resources first: MainActivity.Awake finds /Resources/Icons and Main keeps it across loads.
		GameObject resources = B.Obj("Resources", null);
		IconsResources icons = B.Add<IconsResources>("Icons", resources.transform);
		icons.icon_sprites = B.Sprites(Enum.GetNames(typeof(MainActivity.item)));
		icons.icon_characters = B.Sprites(CharacterNames);
		icons.icon_scenarios = B.Sprites(ScenarioNames);

		// /Main: the menu's driver, the analytics tracker (Analytics finds it by the name "Main") and the
		// log viewer drawn by ReporterGUI on the same object.
		GameObject mainGO = B.Obj("Main", null, typeof(Main), typeof(GoogleAnalyticsV4), typeof(Reporter), typeof(ReporterGUI));
		Main main = mainGO.GetComponent<Main>();
		main.resources = resources;

		// As an overlay canvas: its centre is the screen's, so world positions are screen pixels (the
		// pointer's coordinates). A child's anchoredPosition is its localPosition (anchors at the centre).
		RectTransform canvas = B.Ui("Canvas", null);
		canvas.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
		B.Image("Background", canvas, B.Sprite("menu_background"));

		// Clouds drifting behind the panels (CloudController divides by its size, so never 0).
		RectTransform clouds = B.Ui("Clouds", canvas);
		for (int i = 0; i < 3; i++) {
			RectTransform cloud = B.Ui("Cloud" + i, clouds, typeof(Image), typeof(CloudController));
			cloud.GetComponent<Image>().sprite = B.Sprite("cloud" + i);
			cloud.anchoredPosition = new Vector2(-600 + 600 * i, 250 - 60 * i);
			cloud.sizeDelta = new Vector2(1400, 200);
			CloudController cc = cloud.GetComponent<CloudController>();
			cc.size = i + 1;
			cc.trans = cloud;
		}

		// The panels, each a RectTransform with a CanvasGroup and its script; built first, wired after,
		// since they refer to each other.
		MainMenuGUI mainMenu = B.Panel<MainMenuGUI>("MainMenuGUI", canvas);
		TeamGUI team = B.Panel<TeamGUI>("TeamGUI", canvas);
		ItemsGUI items = B.Panel<ItemsGUI>("ItemsGUI", canvas);
		NavigationGUI navigation = B.Panel<NavigationGUI>("NavigationGUI", canvas);
		ShopGUI shop = B.Panel<ShopGUI>("ShopGUI", canvas);
		GuardiansGUI guardians = B.Panel<GuardiansGUI>("GuardiansGUI", canvas);
		FieldSelectorGUI fieldSelector = B.Panel<FieldSelectorGUI>("FieldSelectorGUI", canvas);
		SpinWheelGUI spinWheel = B.Panel<SpinWheelGUI>("SpinWheelGUI", canvas);
		ItemDescriptionGUI itemDescription = B.Panel<ItemDescriptionGUI>("ItemDescriptionGUI", canvas);
		NotificationGUI notification = B.Panel<NotificationGUI>("NotificationGUI", canvas);
		LoadingGUI loading = B.Panel<LoadingGUI>("LoadingGUI", canvas);

		BuildMainMenu(mainMenu, main, fieldSelector, spinWheel, notification);
		BuildNavigation(navigation, mainMenu, team, items, shop);
		BuildTeam(team, guardians, notification, icons);
		BuildItems(items, itemDescription, shop, icons);
		BuildShop(shop, notification, icons);
		BuildGuardians(guardians, team, icons);
		BuildFieldSelector(fieldSelector, mainMenu, icons);
		BuildSpinWheel(spinWheel, navigation);
		BuildItemDescription(itemDescription);
		BuildNotification(notification, navigation, items, team, shop);
		BuildLoading(loading);
	}

	/// <summary>A button with a label text as its child "Text".</summary>
	static Button LabelButton(string name, Transform parent, string label, Action onClick)
	{
		Button b = B.Button(name, parent, onClick);
		B.Text("Text", b.transform, label);
		return b;
	}

	static void At(Component c, float x, float y)
	{
		RectTransform rt = (RectTransform)c.transform;
		rt.anchoredPosition = new Vector2(x, y);
	}

	/// <summary>
	/// The main page: current field (4 buttons, one shown), hearts, the next-life counter, the start
	/// button (AnimatedButton with an Animator), the spin wheel button, the add-life button and links.
	/// </summary>
	static void BuildMainMenu(MainMenuGUI gui, Main main, FieldSelectorGUI fieldSelector, SpinWheelGUI spinWheel, NotificationGUI notification)
	{
		Transform t = gui.transform;
		gui.FieldSelector_GUI = fieldSelector;
		gui.SpinWheel_GUI = spinWheel;
		gui.Notification_GUI = notification;

		gui.field_image = B.Image("Field", t, B.Sprite("field_image"));
		RectTransform fields = B.Ui("FieldButtons", t);
		gui.fields_buttons = new GameObject[4];
		gui.fields_texts = new Text[4];
		for (int i = 0; i < 4; i++) {
			Button b = B.Button("Field" + i, fields, gui.showFieldSelector);
			b.GetComponent<Image>().sprite = B.Sprite("field_button" + i);
			gui.fields_buttons[i] = b.gameObject;
			gui.fields_texts[i] = B.Text("Text", b.transform);
		}

		RectTransform hearts = B.Ui("Hearts", t);
		At(hearts, 0, 300);
		gui.heart_pink = B.Sprite("heart_pink");
		gui.heart_gray = B.Sprite("heart_gray");
		gui.hearts = new Image[4];
		for (int i = 0; i < 4; i++) {
			gui.hearts[i] = B.Image("Heart" + i, hearts, gui.heart_gray);
			At(gui.hearts[i], -150 + 100 * i, 0);
		}
		// The growing heart sits over the first empty one (UpdateLife moves it there).
		gui.incomplete_heart = B.Image("IncompleteHeart", hearts, gui.heart_pink);
		gui.time_counter_text = B.Text("TimeCounter", hearts);
		gui.AddLifeButton = LabelButton("AddLifeBtn", hearts, "+", gui.AddLife).gameObject;

		RectTransform start = B.Ui("StartBtn", t, typeof(Image), typeof(Animator), typeof(AnimatedButton));
		start.GetComponent<Image>().sprite = B.Sprite("start_button");
		B.Text("Text", start, "PLAY");
		gui.iniButton = start.GetComponent<AnimatedButton>();
		gui.iniButton.onClick.AddListener(gui.clickStart);
		gui.lockIniButton = B.Image("LockStart", t, B.Sprite("lock")).gameObject;

		gui.spin_wheel = LabelButton("SpinWheelBtn", t, "", gui.ShowSpinWheel).gameObject;
		gui.spin_wheel.GetComponent<Image>().sprite = B.Sprite("wheel_button");

		LabelButton("FacebookBtn", t, "Facebook", main.goToFacebook);
		LabelButton("MoreGamesBtn", t, "More games", main.goToGallezo);
	}

	/// <summary>The bar over the three pages (items, menu, team): arrows, coins, crowns and a shop button.</summary>
	static void BuildNavigation(NavigationGUI gui, MainMenuGUI mainMenu, TeamGUI team, ItemsGUI items, ShopGUI shop)
	{
		Transform t = gui.transform;
		gui.MainMenu_GUI = mainMenu;
		gui.Team_GUI = team;
		gui.Items_GUI = items;

		gui.page_title_shadow = B.Text("TitleShadow", t);
		gui.page_title = B.Text("Title", t);
		gui.left_Button = LabelButton("LeftBtn", t, "<", gui.onLeft).gameObject;
		gui.right_Button = LabelButton("RightBtn", t, ">", gui.onRight).gameObject;

		Image coins = B.Image("Coins", t, B.Sprite("coin"));
		gui.coins_number = B.Text("Count", coins.transform);
		Image crowns = B.Image("Crowns", t, B.Sprite("crown"));
		gui.crown_number = B.Text("Count", crowns.transform);
		LabelButton("ShopBtn", t, "+", shop.show);
	}

	/// <summary>
	/// The team page: four formation positions (Animator, icon), three formation buttons over a
	/// background, the character grid with its template slot (id 0: Avatar, lock, buy with
	/// BuyCharacterBtn, normal) that TeamGUI.Start copies, and the guardian button.
	/// </summary>
	static void BuildTeam(TeamGUI gui, GuardiansGUI guardians, NotificationGUI notification, IconsResources icons)
	{
		Transform t = gui.transform;

		RectTransform positions = B.Ui("Positions", t);
		At(positions, 0, 100);
		RectTransform[] pos = new RectTransform[4];
		gui.align_icons = new Image[4];
		// Placed as formation 1; changeAlign moves them through their anchoredPosition.
		Vector2[] formation1 = { new Vector2(-200, 0), new Vector2(0, 105), new Vector2(0, -105), new Vector2(170, 0) };
		for (int i = 0; i < 4; i++) {
			pos[i] = B.Ui("Position" + (i + 1), positions, typeof(Image), typeof(Animator));
			At(pos[i], formation1[i].x, formation1[i].y);
			pos[i].GetComponent<Image>().sprite = B.Sprite("position");
			gui.align_icons[i] = B.Image("Icon", pos[i]);
		}
		gui.position1 = pos[0];
		gui.position2 = pos[1];
		gui.position3 = pos[2];
		gui.position4 = pos[3];

		RectTransform align = B.Ui("AlignButtons", t);
		At(align, 400, 100);
		gui.align_btn_background = (RectTransform)B.Image("Background", align, B.Sprite("align_selected")).transform;
		RectTransform[] alignButtons = new RectTransform[3];
		for (int i = 0; i < 3; i++) {
			int id = i + 1;
			Button b = B.Button("Align" + id, align, () => gui.changeAlign(id));
			b.GetComponent<Image>().sprite = B.Sprite("align" + id);
			alignButtons[i] = (RectTransform)b.transform;
			At(b, 0, 100 - 100 * i);
		}
		gui.align1_btn_pos = alignButtons[0];
		gui.align2_btn_pos = alignButtons[1];
		gui.align3_btn_pos = alignButtons[2];

		RectTransform grid = B.Ui("Grid", t);
		At(grid, 0, -250);
		gui.grid_parent = grid;
		RectTransform slot = B.Ui("Slot", grid, typeof(PlayerSlotController));
		PlayerSlotController psc = slot.GetComponent<PlayerSlotController>();
		psc.id = 0;
		psc.Team_GUI = gui;
		psc.avatar_icon = B.Image("Avatar", slot);
		B.Image("lock", slot, B.Sprite("lock"));
		RectTransform buy = B.Ui("buy", slot, typeof(Image), typeof(Button), typeof(BuyCharacterBtn));
		BuyCharacterBtn buyBtn = buy.GetComponent<BuyCharacterBtn>();
		buyBtn.id_character = 0;
		buyBtn.price = 1000;
		buyBtn.Notification_GUI = notification;
		buy.GetComponent<Button>().onClick.AddListener(buyBtn.BuyCharacter);
		B.Text("Price", buy, buyBtn.price + "");
		B.Image("normal", slot, B.Sprite("slot_frame"));
		gui.player_slot = slot.gameObject;

		Button guardian = B.Button("Guardian", t, guardians.show);
		guardian.GetComponent<Image>().sprite = B.Sprite("guardian_frame");
		gui.guardian_icon = B.Image("Icon", guardian.transform);
	}

	/// <summary>
	/// The inventory page: 12 ItemSlots (child 0 Background, 1 Icon, 2 Counter with the count text) in
	/// Inventory/Grid, so the slot's grand-grandparent (the panel) takes the drag copies; the three match
	/// positions (a press frees one); the help box whose text is three levels under Help; a shop button.
	/// </summary>
	static void BuildItems(ItemsGUI gui, ItemDescriptionGUI description, ShopGUI shop, IconsResources icons)
	{
		Transform t = gui.transform;
		gui.inventory_title = B.Text("Title", t);
		Button shopBtn = B.Button("ShopBtn", t, shop.show);
		gui.shop_shadow = B.Text("Shadow", shopBtn.transform);
		gui.shop_title = B.Text("Text", shopBtn.transform);

		RectTransform inventory = B.Ui("Inventory", t);
		At(inventory, -150, 0);
		RectTransform grid = B.Ui("Grid", inventory);
		gui.items_slots = new GameObject[12];
		gui.items_count = new Text[12];
		for (int i = 0; i < 12; i++) {
			RectTransform slot = B.Ui("Item" + i, grid, typeof(ItemSlot));
			At(slot, -200 + 100 * (i % 4), 100 - 100 * (i / 4));
			B.Image("Background", slot, B.Sprite("slot_background"));
			B.Image("Icon", slot, icons.icon_sprites[i]);
			Image counter = B.Image("Counter", slot, B.Sprite("counter"));
			gui.items_count[i] = B.Text("Count", counter.transform);
			ItemSlot s = slot.GetComponent<ItemSlot>();
			s.id = i;
			s.Items_GUI = gui;
			s.ItemDescription_GUI = description;
			s.background = slot.GetChild(0).gameObject;
			s.counter = slot.GetChild(2).gameObject;
			gui.items_slots[i] = slot.gameObject;
		}
		gui.no_objects = B.Text("NoObjects", inventory);

		RectTransform match = B.Ui("MatchItems", t);
		At(match, 350, 0);
		GameObject[] positions = new GameObject[3];
		gui.match_objects_icons = new Image[3];
		gui.empty_sprite = B.Sprite("empty_slot");
		for (int i = 0; i < 3; i++) {
			int id = i;
			Button b = B.Button("Position" + i, match, () => gui.freeIcon(id));
			b.GetComponent<Image>().sprite = B.Sprite("match_slot");
			At(b, 0, 120 - 120 * i);
			positions[i] = b.gameObject;
			gui.match_objects_icons[i] = B.Image("Icon", b.transform, gui.empty_sprite);
		}
		gui.position1 = positions[0];
		gui.position2 = positions[1];
		gui.position3 = positions[2];

		RectTransform help = B.Ui("Help", t);
		RectTransform box = B.Ui("Box", help);
		Image frame = B.Image("Frame", box, B.Sprite("help_frame"));
		gui.item_help = B.Text("Text", frame.transform);
		LabelButton("OkBtn", help, "OK", gui.HideHelp);
	}

	/// <summary>
	/// The shop: 12 item buttons (each price text two levels under its Button: Item/PriceTag/Price) and 4
	/// coin packs bought through the store (ShopGUI.buyInapp).
	/// </summary>
	static void BuildShop(ShopGUI gui, NotificationGUI notification, IconsResources icons)
	{
		Transform t = gui.transform;
		gui.Notification_GUI = notification;
		gui.title_text = B.Text("Title", t);
		gui.magic_items_text = B.Text("MagicItems", t);

		RectTransform items = B.Ui("Items", t);
		gui.itemsGO = new GameObject[12];
		gui.item_prices = new Text[12];
		for (int i = 0; i < 12; i++) {
			int id = i;
			Button b = B.Button("Item" + i, items, () => gui.showBuyItem(id));
			B.Image("Icon", b.transform, icons.icon_sprites[i]);
			Image tag = B.Image("PriceTag", b.transform, B.Sprite("price_tag"));
			gui.item_prices[i] = B.Text("Price", tag.transform);
			gui.itemsGO[i] = b.gameObject;
		}

		RectTransform packs = B.Ui("Packs", t);
		gui.inapp_prices = new Text[4];
		for (int i = 0; i < 4; i++) {
			int id = i;
			Button b = B.Button("Pack" + i, packs, () => gui.buyInapp(id));
			B.Image("Icon", b.transform, B.Sprite("coins_pack" + (i + 1)));
			Image tag = B.Image("PriceTag", b.transform, B.Sprite("price_tag"));
			gui.inapp_prices[i] = B.Text("Price", tag.transform);
		}

		LabelButton("CloseBtn", t, "X", gui.hide);
	}

	/// <summary>The guardian choice: 4 buttons (ids 8 to 11) with icon and name; crowns mark the 3 lockable ones.</summary>
	static void BuildGuardians(GuardiansGUI gui, TeamGUI team, IconsResources icons)
	{
		Transform t = gui.transform;
		gui.Team_GUI = team;
		gui.select_guardian_text = B.Text("Title", t);
		gui.guardians_names = new Text[4];
		gui.guardians_icons = new Image[4];
		gui.guardians_buttons = new Button[4];
		gui.crowns = new GameObject[3];
		for (int i = 0; i < 4; i++) {
			int id = 8 + i;
			Button b = B.Button("Guardian" + i, t, () => gui.SelectGuardian(id));
			gui.guardians_buttons[i] = b;
			gui.guardians_icons[i] = B.Image("Icon", b.transform, icons.icon_characters[id]);
			gui.guardians_names[i] = B.Text("Name", b.transform);
			if (i > 0)
				gui.crowns[i - 1] = B.Image("Crown", b.transform, B.Sprite("crown")).gameObject;
		}
		LabelButton("CloseBtn", t, "X", gui.hide);
	}

	/// <summary>The field choice: 4 buttons (fields 1 to 4), each with a title and its crowns inside a parent.</summary>
	static void BuildFieldSelector(FieldSelectorGUI gui, MainMenuGUI mainMenu, IconsResources icons)
	{
		Transform t = gui.transform;
		gui.MainMenu_GUI = mainMenu;
		gui.titles = new Text[4];
		gui.crown_cnt = new Text[4];
		gui.fields_buttons = new Button[4];
		for (int i = 0; i < 4; i++) {
			int id = i + 1;
			Button b = B.Button("Field" + i, t, () => gui.selectField(id));
			b.GetComponent<Image>().sprite = icons.icon_scenarios[i];
			gui.fields_buttons[i] = b;
			gui.titles[i] = B.Text("Title", b.transform);
			Image crowns = B.Image("Crowns", b.transform, B.Sprite("crown"));
			gui.crown_cnt[i] = B.Text("Count", crowns.transform);
		}
		LabelButton("CloseBtn", t, "X", gui.hide);
	}

	/// <summary>The wheel (8 labels on it) and the button that spins it.</summary>
	static void BuildSpinWheel(SpinWheelGUI gui, NavigationGUI navigation)
	{
		Transform t = gui.transform;
		gui.Navigation_GUI = navigation;
		Image wheel = B.Image("Wheel", t, B.Sprite("wheel"));
		gui.wheel = wheel.gameObject;
		gui.cnt = B.Texts("Label", wheel.transform, 8);
		gui.wheel_button = LabelButton("SpinBtn", t, "SPIN", gui.iniWheel);
	}

	static void BuildItemDescription(ItemDescriptionGUI gui)
	{
		Transform t = gui.transform;
		RectTransform box = B.Ui("Box", t);
		gui.title = B.Text("Title", box);
		gui.icon = B.Image("Icon", box);
		gui.descrip = B.Text("Descrip", box);
		LabelButton("CloseBtn", t, "X", gui.hide);
	}

	/// <summary>The notice box: message, one content group per notice type, accept and cancel.</summary>
	static void BuildNotification(NotificationGUI gui, NavigationGUI navigation, ItemsGUI items, TeamGUI team, ShopGUI shop)
	{
		Transform t = gui.transform;
		gui.Navigation_GUI = navigation;
		gui.Items_GUI = items;
		gui.Team_GUI = team;
		gui.Shop_GUI = shop;
		gui.wheel = B.Sprite("wheel");

		Image box = B.Image("Box", t, B.Sprite("notice_box"));
		gui.msg = B.Text("Msg", box.transform);
		RectTransform obj = B.Ui("Object", box.transform);
		gui.objectGO = obj.gameObject;
		gui.icon = B.Image("Icon", obj);
		RectTransform character = B.Ui("Character", box.transform);
		gui.characterGO = character.gameObject;
		gui.character_icon = B.Image("Icon", character);
		gui.scenarioGO = B.Image("Scenario", box.transform).gameObject;
		RectTransform rate = B.Ui("Rate", box.transform);
		gui.rateGO = rate.gameObject;
		LabelButton("RateBtn", rate, "RATE", gui.Rate);
		gui.AcceptBtn = LabelButton("AcceptBtn", box.transform, "OK", gui.AcceptClick).gameObject;
		gui.CancelBtn = LabelButton("CancelBtn", box.transform, "X", gui.CancelClick).gameObject;
	}

	/// <summary>The loading screen: a left and a right character picture, the field, a tip block per field.</summary>
	static void BuildLoading(LoadingGUI gui)
	{
		Transform t = gui.transform;
		gui.left_images = B.Sprites("loading_left", 6);
		gui.right_images = B.Sprites("loading_right", 6);
		gui.field_sprites = B.Sprites("loading_field", 4);
		gui.left = B.Image("Left", t);
		gui.right = B.Image("Right", t);
		gui.field = B.Image("Field", t);
		RectTransform tips = B.Ui("Tips", t);
		gui.fields_text = new GameObject[4];
		gui.fields_text_text = new Text[4];
		for (int i = 0; i < 4; i++) {
			Image tip = B.Image("Tip" + i, tips, B.Sprite("tip_box" + i));
			gui.fields_text[i] = tip.gameObject;
			gui.fields_text_text[i] = B.Text("Text", tip.transform);
		}
	}
}
