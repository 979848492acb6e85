// The "mainmenu" scene built in code: camera, the persistent singletons, the characters, the 3D character picker and the UI.
using System.Collections.Generic;
using UnityEngine;

public static class Menu {

	// Every clip name a script asks AudioManager for: effects, then the voice lines of presets 0-2 (s_, v_,
	// w_), where a trailing number N stands for the names 1..N.
	static readonly string[] clips = {
		"Flecha_Rebote", "Flecha_Tirar_1", "mago_tira bola", "Recoger_moneda", "recoger_powerup", "Camiseta_activar",
		"MENU_Cambio personaje", "Powerup_salto", "deslizar_suelo_tierra", "chocar_lateral", "chocar_metal_caida",
		"caer lava", "caer al agua", "NETHER_Tocar lava Morir", "PRADERA_tirar cofres", "PRADERA_Esqueleto ataque fix",
		"NIEVE_Esqueleto muerte", "PRADERA_Aran_a caminando", "NIEVE_Aran_a caminando", "PRADERA_Aran_a muerte",
		"NIEVE_Aran_a muerte", "PRADERA_Plataforma de punxes", "dragon_cambio carril", "dragon_morir",
		"dragon_ataque embestida", "dragon_llegada", "dragon_dan_o flecha", "dragon_ataque bola energia",
		"dragon_ataque 5 bolas", "dragon_ataque 3 bolas",
	};
	const string voices = "s_entrar_bioma1 s_matar_dragon2 s_muerte1 s_init_game2 v_entrar_bioma4 v_matar_dragon2 v_caer_agua1 "
		+ "v_caer_fuego1 v_init_game4 v_eligeme1 w_entrar_bioma4 w_matar_dragon6 w_muerte5 w_init_game2 w_eligeme3";

	// The characters' models (presetNum = position, locale key char_<presetNum>); WIZARD is owned, the others are sold
	// in the store.
	static readonly CharactersData.Character.MODEL[] characters = {
		CharactersData.Character.MODEL.STAXX, CharactersData.Character.MODEL.VEGETTA,
		CharactersData.Character.MODEL.WILLYREX, CharactersData.Character.MODEL.WIZARD,
	};

	public static void Build() {
		GameObject cam = Make.Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().fieldOfView = 60;
		cam.AddComponent<FrustumQualitySettings>();
		Make.Obj("GlobalData").AddComponent<GlobalData>().pointsPerEnemy = 10;
		AudioManager audio = Make.Obj("AudioManager").AddComponent<AudioManager>();
		List<AudioClip> list = new List<AudioClip>();
		foreach (string c in clips)
			list.Add(new AudioClip(c, 1f));
		foreach (string v in voices.Split(' ')) {
			string prefix = v.TrimEnd("0123456789".ToCharArray());
			for (int i = 1; i <= int.Parse(v.Substring(prefix.Length)); i++)
				list.Add(new AudioClip(prefix + i, 2f));
		}
		audio.aClips = list.ToArray();
		// Music by index as AudioManager plays it: the biomes FINAL, LAVA, SETAS, PRADERA, NIEVE, then the menu.
		audio.aMusic = System.Array.ConvertAll("final lava setas pradera nieve menu".Split(' '), m => new AudioClip("music_" + m, 120f));
		Make.Obj("BlocsData").AddComponent<BlocsData>();
		Make.Obj("FacebookRunner").AddComponent<FacebookRunner>();

		UI ui = Ui.Build(false);
		// The picker lives on the home screen; the models stand in a circle round Camera3D.
		Transform home = ui.uiHome.transform;
		UICharacterController picker = Make.Child<UICharacterController>(home, "CharacterPicker");
		Make.Obj("Camera3D").AddComponent<Camera>();
		picker.characters = new List<UICharacterController.character>();
		CharactersData.Character.MODEL[] order = { CharactersData.Character.MODEL.WIZARD, CharactersData.Character.MODEL.STAXX,
			CharactersData.Character.MODEL.VEGETTA, CharactersData.Character.MODEL.WILLYREX };
		for (int i = 0; i < order.Length; i++) {
			float a = i * Mathf.PI / 2;
			UICharacterController.character c = new UICharacterController.character();
			c.tipus = order[i];
			c.model = Make.Obj("Model " + order[i], null, new Vector3(Mathf.Sin(a) * 5, 0, Mathf.Cos(a) * 5));
			picker.characters.Add(c);
		}
		// After the picker, so the picker's Start (it finds its labels) runs before CharactersData.Start uses them.
		CharactersData data = Make.Obj("CharacterData").AddComponent<CharactersData>();
		data.characters = new CharactersData.Character[characters.Length];
		for (int i = 0; i < characters.Length; i++) {
			CharactersData.Character ch = new CharactersData.Character();
			ch.presetNum = i;
			ch.localeKey = "char_" + i;
			ch.model = characters[i];
			ch.cost = new CharactersData.Character.COST();
			ch.purchased = ch.model == CharactersData.Character.MODEL.WIZARD;
			data.characters[i] = ch;
		}
		picker.charData = data;
		data.charController = picker;
		ui.charController = picker;
		picker.buttonBuy = Make.Button(home, "ButtonCharacter", ui.uiHome, "ButtonCharacterClicked").gameObject;
		Make.Label(picker.buttonBuy.transform, "lblPrice");
		Make.Child<UISprite>(picker.buttonBuy.transform, "coinSprite");
		Make.Child<UISprite>(picker.buttonBuy.transform, "startSprite");
		Make.Label(home, "LabelCharSelected");
		Make.Button(home, "CharLeft", picker, "leftClick");
		Make.Button(home, "CharRight", picker, "rightClick");
	}
}
