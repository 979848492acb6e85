using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A level piece read from blocs.xml: a tree of sub-pieces, each with its exits, the obstacles
/// placed on it and the child sub-piece behind each exit.
/// </summary>
public class BlocData {

	public class GenericObject {
		public string name;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		// Index in listSubBlocs of the sub-piece behind this exit, -1 for none.
		public int to = -1;
	}

	public class CoinsGeneratorData : GenericObject {
		public int iType;
		public int iNCoinsJump;
		public float fSeparationStraight;
		public float fYOffsetGeneral;
		public Vector3 centerPosition;
	}

	public class PowerUpData : GenericObject {
		public bool isRandom;
	}

	public class AnimalData : GenericObject {
		public Vector3 wayPoint;
	}

	public class TriggerTutorial : GenericObject {
		public InputManager.INPUT action = InputManager.INPUT.NONE;
		public bool endTutorial;
		public bool showDrink;
		public bool showText;
		public string textInfo = "";
		public float timeHideInfo = 1.1f;
	}

	public class SubBlocData {
		public string name;
		public string blocName;
		public int id;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public SubBlocData parent;
		public List<GenericObject> exits = new List<GenericObject>();
		public List<GenericObject> obstacles = new List<GenericObject>();
		public Dictionary<GenericObject, SubBlocData> childs = new Dictionary<GenericObject, SubBlocData>();
	}

	public string name;
	public SubBlocData rootSubBloc;
	public List<SubBlocData> listSubBlocs = new List<SubBlocData>();
}
