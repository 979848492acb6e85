/*
 * Loads and saves the level-bloc library kept in the blocs.xml resource. Each Bloc element becomes
 * a BlocData, keyed by its name in the static dBlocs dictionary. GetSubBlocFromNode parses each
 * SubBloc child along with its exits and obstacles. GenerateTree then links the sub-blocs into a
 * parent/child tree by following exit indices from the first one. Reading can run all at once in
 * Load, or one bloc per frame in a coroutine that publishes percentLoaded and loaded; Save walks
 * dBlocs the other way, writing the element and attribute names the readers look for.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;
using System.Text;
using System.Globalization;

public class BlocsData : MonoBehaviour {
	/// <summary>
	/// Fraction of blocs parsed by the coroutine loader, from 0 to 1; only cLoad and
	/// LoadWithCoroutine update it, and the synchronous Load leaves it unchanged.
	/// </summary>
	public static float percentLoaded = 0.0f;
	/// <summary>
	/// Set true once the coroutine loader has finished every bloc, or when LoadWithCoroutine finds
	/// dBlocs already filled.
	/// </summary>
	public static bool loaded = false;

	/// <summary>
	/// Shared bloc library keyed by each Bloc's name attribute. It is null until a loader runs and
	/// is replaced by a new empty dictionary at the start of each load, so readers see partial
	/// contents while cLoad is still yielding.
	/// </summary>
	public static Dictionary<string, BlocData> dBlocs = null;

	/// <summary>
	/// Backing field for the singleton, assigned by Awake or by the first access to instance.
	/// </summary>
	static BlocsData _instance;
	// Singleton
	public static BlocsData instance {
		// Falls back to searching the scene when accessed before any Awake has run, and marks the
		// found object to survive scene loads as Awake would.
		get {
			if (_instance == null)
			{
				_instance = FindObjectOfType<BlocsData> ();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	void Awake () {
		//Check if instance already exists
		if(_instance == null) {
			//if not, set instance to this
			_instance = this;		
			//Sets this to not be destroyed when reloading scene
			DontDestroyOnLoad(this);
		} else if(this != _instance) {
			//If instance already exists and it's not this, destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of BlocsData.
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Skips parsing when the library already holds any bloc, so repeated calls reuse the static
	/// dictionary. Otherwise the parse runs as a coroutine on this MonoBehaviour, so its GameObject
	/// must be active.
	/// </summary>
	public void LoadWithCoroutine() {
		if(dBlocs != null && dBlocs.Keys.Count > 0) {
			percentLoaded = 1.0f;
			loaded = true;
			return;
		}
		StartCoroutine(cLoad());
	}

	/// <summary>
	/// Parses one Bloc per frame, updating percentLoaded and yielding after each one so a loading
	/// screen can poll progress. With 4 blocs, percentLoaded reads 0, 0.25, 0.5 and 0.75 after each
	/// step because i is read before it is incremented, then 1 after the loop.
	/// </summary>
	static IEnumerator cLoad() {
		percentLoaded = 0.0f;
		loaded = false;
		dBlocs = new Dictionary<string, BlocData>();
		
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, the parser does not fetch external DTDs or entities referenced by the
		// document.
		xmlDoc.XmlResolver = null;
		// Reads through Resources, so it needs an asset named blocs in a Resources folder, unlike
		// Load and Save which use the file path directly.
		TextAsset textAsset = (TextAsset) Resources.Load ("blocs");
		if (textAsset == null) {
			Debug.Log("Blocs.xml not found!");
			// Ends with loaded false, percentLoaded 0 and an empty dBlocs, so anything waiting on
			// loaded keeps waiting.
			yield break;
		}
		xmlDoc.LoadXml(textAsset.text); 
		
		// Absolute path: only Bloc elements directly under a Blocs root are read.
		XmlNodeList nodeList = xmlDoc.DocumentElement.SelectNodes("/Blocs/Bloc");
		int i = 0;
		foreach (XmlNode node in nodeList) {
			BlocData data = new BlocData();
			data.name = node.Attributes["name"].Value;
			
			// Every Bloc must contain a SubBlocs element; its child order sets the list positions
			// that exit indices refer to.
			XmlNodeList nodeListSubBlocs = node.SelectSingleNode("SubBlocs").ChildNodes;
			foreach (XmlNode nodeSubBloc in nodeListSubBlocs) {
				BlocData.SubBlocData subBlocData = GetSubBlocFromNode(nodeSubBloc);
				// Each sub-bloc records the name of the bloc that owns it.
				subBlocData.blocName = data.name;
				data.listSubBlocs.Add(subBlocData);
			}
			// Tree building needs the full listSubBlocs, so it runs only after all sub-blocs of
			// this bloc are added.
			GenerateTree(data);
			// Dictionary.Add throws on a second Bloc with the same name.
			dBlocs.Add(data.name, data);
			percentLoaded = ((float) i) / nodeList.Count;
			i++;
			yield return null;
		}
		
		percentLoaded = 1.0f;
		loaded = true;
	}

	/// <summary>
	/// Synchronous counterpart of cLoad, reading blocs.xml straight from the Resources folder on
	/// disk. It reports no progress and does not set loaded. A missing file leaves dBlocs empty
	/// rather than null.
	/// </summary>
	public static void Load() {
		Debug.Log("Loading xml...");
		dBlocs = new Dictionary<string, BlocData>();
		FileInfo fileInfo = new FileInfo(Application.dataPath + "/Resources/blocs.xml");
		if (!fileInfo.Exists)
			return;
		
		Debug.Log ("Reading xml");
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		// Only XML syntax errors are caught and logged, and blocs parsed before the error stay in
		// dBlocs. Other exceptions, such as a missing attribute or a malformed number, propagate
		// to the caller.
		try {
			xmlDoc.Load(Application.dataPath + "/Resources/blocs.xml");
			XmlNodeList nodeList = xmlDoc.DocumentElement.SelectNodes("/Blocs/Bloc");
			foreach (XmlNode node in nodeList) {
				BlocData data = new BlocData();
				data.name = node.Attributes["name"].Value;

				XmlNodeList nodeListSubBlocs = node.SelectSingleNode("SubBlocs").ChildNodes;
				foreach (XmlNode nodeSubBloc in nodeListSubBlocs) {
					BlocData.SubBlocData subBlocData = GetSubBlocFromNode(nodeSubBloc);
					subBlocData.blocName = data.name;
					data.listSubBlocs.Add(subBlocData);
				}
				GenerateTree(data);
				dBlocs.Add(data.name, data);
			}
		} 
		catch (XmlException ex){Debug.Log(ex.ToString());}		
	}
	
	/// <summary>
	/// Takes the first sub-bloc as the root and builds parent and child links from it. Sub-blocs
	/// that no exit reaches keep no parent and stay outside the tree. A bloc without sub-blocs
	/// keeps rootSubBloc unset.
	/// </summary>
	static void GenerateTree(BlocData data) {
		if (data.listSubBlocs.Count == 0)
			return;	
		data.rootSubBloc = data.listSubBlocs[0];
		AddChild(data.rootSubBloc, null, data);
	}
	
	/// <summary>
	/// Depth-first walk: sets the parent, then maps each exit whose to is not -1 to its target
	/// sub-bloc and recurses. to is used as a position in listSubBlocs, while CreateNodeSubBloc
	/// writes the target's id, so links read back unchanged only when each id equals its list
	/// position. Example: exits to 1 and -1 on sub-bloc 0 give one child, listSubBlocs[1], whose
	/// parent becomes sub-bloc 0.
	/// </summary>
	static void AddChild(BlocData.SubBlocData bloc, BlocData.SubBlocData _parent, BlocData data) {
		bloc.parent = _parent;
		foreach (BlocData.GenericObject exit in bloc.exits) {
			if (exit.to == -1)
				continue;
			bloc.childs.Add(exit, data.listSubBlocs[exit.to]);
			AddChild(data.listSubBlocs[exit.to], bloc, data);
		}
	}
	
	/// <summary>
	/// Writes dBlocs back to the same on-disk path Load reads, and writes nothing when no loader
	/// has run. The file is first deleted and recreated empty, then the XML writer overwrites it.
	/// </summary>
	public static void Save() {
		if (dBlocs == null)
			return;
		Debug.Log ("Saving xml...");	
		FileInfo fileInfo = new FileInfo(Application.dataPath + "/Resources/blocs.xml");
		StreamWriter writer;
		if (fileInfo.Exists)
			fileInfo.Delete();
		writer = fileInfo.CreateText();		
		writer.Close();
		
		try {
			// UTF-8 with four-space indentation; each dBlocs entry becomes one Bloc under the
			// Blocs root, in dictionary enumeration order.
			XmlTextWriter textWriter = new XmlTextWriter(Application.dataPath + "/Resources/blocs.xml", Encoding.UTF8);
			textWriter.Formatting = Formatting.Indented;
			textWriter.Indentation = 4;			
			textWriter.WriteStartDocument();		
			textWriter.WriteStartElement("Blocs");
			foreach (string key in dBlocs.Keys) {
				WriteBloc(textWriter, dBlocs[key]);
			}
			textWriter.WriteEndElement();
			textWriter.WriteEndDocument();
			textWriter.Close();	
			Debug.Log("Save successfully!");
		} 
		catch (XmlException ex){Debug.Log(ex.ToString());}
	}
	
	/// <summary>
	/// Writes one obstacle element: the name attribute, then extra attributes chosen by the
	/// object's exact runtime type, then Position and Rotation children. The GetType equality test
	/// means a further subclass of these types gets only the common part. Attribute names must stay
	/// in step with GetObjectFromNode, which picks the type from whichever attribute is present.
	/// </summary>
	static void WriteGenericObject(string tagName, BlocData.GenericObject obj, XmlWriter writer) {
		writer.WriteStartElement(tagName);	
		writer.WriteAttributeString("name", obj.name);

		//Add attributes of coins
		if(obj.GetType() == typeof(BlocData.CoinsGeneratorData)){
			BlocData.CoinsGeneratorData myObj = obj as BlocData.CoinsGeneratorData;
			writer.WriteAttributeString("CoinsGentype", myObj.iType.ToString());
			writer.WriteAttributeString("NumCoinsJump", myObj.iNCoinsJump.ToString());
			// Floats are written and later parsed with the invariant culture, so a comma-decimal
			// locale does not change the file format.
			writer.WriteAttributeString("Separationstraight", myObj.fSeparationStraight.ToString("F4", CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Offsetygeneral", myObj.fYOffsetGeneral.ToString("F4", CultureInfo.InvariantCulture));
			writer.WriteAttributeString("CenterX", myObj.centerPosition.x.ToString("F4", CultureInfo.InvariantCulture));
			writer.WriteAttributeString("CenterY", myObj.centerPosition.y.ToString("F4", CultureInfo.InvariantCulture));
			writer.WriteAttributeString("CenterZ", myObj.centerPosition.z.ToString("F4", CultureInfo.InvariantCulture));
		}

		//Tutorial trigger attributes
		if(obj.GetType() == typeof(BlocData.TriggerTutorial)){
			BlocData.TriggerTutorial myObj = obj as BlocData.TriggerTutorial;
			// Maps the input enum to the same strings GetObjectFromNode turns back into values;
			// any other value is saved as none.
			string action = string.Empty;
			if(myObj.action == InputManager.INPUT.SWIPE_DOWN)
				action = "down";
			else if(myObj.action == InputManager.INPUT.SWIPE_UP)
				action = "up";
			else if(myObj.action == InputManager.INPUT.SWIPE_LEFT)
				action = "left";
			else if(myObj.action == InputManager.INPUT.SWIPE_RIGHT)
				action = "right";
			else if(myObj.action == InputManager.INPUT.TAP)
				action = "tap";
			else if(myObj.action == InputManager.INPUT.TAP_SHIRT)
				action = "drink";
			else
				action = "none";
			
			writer.WriteAttributeString("ActionTutorial", action);
			// Booleans are stored as 1 or 0, and the loader treats only 1 as true.
			writer.WriteAttributeString("EndTutorial", myObj.endTutorial ? "1" : "0");
			writer.WriteAttributeString("ShowDrink", myObj.showDrink ? "1" : "0");
			writer.WriteAttributeString("ShowInfo", myObj.showText ? "1" : "0");
			writer.WriteAttributeString("InfoText", myObj.textInfo);
			// Two decimals here and for the animal way point, against four for positions, so 1.234
			// is saved as 1.23.
			writer.WriteAttributeString("TimeHideInfo", myObj.timeHideInfo.ToString("F2", CultureInfo.InvariantCulture));
		}
		
		//Power up attributes
		if(obj.GetType() == typeof(BlocData.PowerUpData)){
			BlocData.PowerUpData myObj = obj as BlocData.PowerUpData;
			writer.WriteAttributeString("PowerIsRandom", myObj.isRandom ? "1" : "0");
		}

		//Animal attributes
		if(obj.GetType() == typeof(BlocData.AnimalData)){
			BlocData.AnimalData myObj = obj as BlocData.AnimalData;
			writer.WriteAttributeString("AnimalWayPointX", myObj.wayPoint.x.ToString("F2", CultureInfo.InvariantCulture));
			writer.WriteAttributeString("AnimalWayPointY", myObj.wayPoint.y.ToString("F2", CultureInfo.InvariantCulture));
			writer.WriteAttributeString("AnimalWayPointZ", myObj.wayPoint.z.ToString("F2", CultureInfo.InvariantCulture));
		}

		//Write position
		writer.WriteStartElement("Position");	
		writer.WriteStartElement("x");	
		writer.WriteString(obj.position.x.ToString("F4", CultureInfo.InvariantCulture));		
		writer.WriteEndElement(); 
		writer.WriteStartElement("y");	
		writer.WriteString(obj.position.y.ToString("F4", CultureInfo.InvariantCulture));
		writer.WriteEndElement(); 
		writer.WriteStartElement("z");	
		writer.WriteString(obj.position.z.ToString("F4", CultureInfo.InvariantCulture));		
		writer.WriteEndElement(); 
		writer.WriteEndElement(); 
		
		//Write rotation
		writer.WriteStartElement("Rotation");	
		// Rotation is stored as Euler angles in degrees and read back through Quaternion.Euler.
		// Unity reports eulerAngles in the 0 to 360 range, so -90 is written as 270.0000.
		writer.WriteStartElement("x");	
		writer.WriteString(obj.rotation.eulerAngles.x.ToString("F4", CultureInfo.InvariantCulture));		
		writer.WriteEndElement(); 
		writer.WriteStartElement("y");	
		writer.WriteString(obj.rotation.eulerAngles.y.ToString("F4", CultureInfo.InvariantCulture));		
		writer.WriteEndElement(); 
		writer.WriteStartElement("z");	
		writer.WriteString(obj.rotation.eulerAngles.z.ToString("F4", CultureInfo.InvariantCulture));		
		writer.WriteEndElement(); 
		writer.WriteEndElement(); 
		
		writer.WriteEndElement(); 
	}
	
	/// <summary>
	/// Blocs with no sub-blocs are skipped, so they disappear from the file on the next save.
	/// </summary>
	static void WriteBloc(XmlWriter writer, BlocData data) {
		
		if (data == null || data.listSubBlocs.Count == 0)
			return;
		
		writer.WriteStartElement("Bloc");	
		writer.WriteAttributeString("name", data.name);
		
		writer.WriteStartElement("SubBlocs");
		foreach (BlocData.SubBlocData subBlocData in data.listSubBlocs) {
			CreateNodeSubBloc(subBlocData, writer);
		}
		writer.WriteEndElement(); 
		
		writer.WriteEndElement(); 
	}
	
	/// <summary>
	/// Writes a SubBloc with its id, a parent id (-1 for the root or an unlinked sub-bloc),
	/// transform, exits and obstacles. The loader never reads the parent attribute; parent links
	/// are rebuilt from the exits in GenerateTree.
	/// </summary>
	static void CreateNodeSubBloc(BlocData.SubBlocData data, XmlWriter writer) {
		writer.WriteStartElement("SubBloc");	
		writer.WriteAttributeString("name", data.name);
		writer.WriteAttributeString("id", data.id.ToString());
		writer.WriteAttributeString("parent", data.parent == null ? "-1" : data.parent.id.ToString());
		
		writer.WriteStartElement("Position");	
		writer.WriteStartElement("x");	
		writer.WriteString(data.position.x.ToString("F4", CultureInfo.InvariantCulture));		
		writer.WriteEndElement(); 
		writer.WriteStartElement("y");	
		writer.WriteString(data.position.y.ToString("F4", CultureInfo.InvariantCulture));		
		writer.WriteEndElement(); 
		writer.WriteStartElement("z");	
		writer.WriteString(data.position.z.ToString("F4", CultureInfo.InvariantCulture));		
		writer.WriteEndElement(); 
		writer.WriteEndElement(); 
		
		writer.WriteStartElement("Rotation");	
		writer.WriteStartElement("x");	
		writer.WriteString(data.rotation.eulerAngles.x.ToString("F4", CultureInfo.InvariantCulture));		
		writer.WriteEndElement(); 
		writer.WriteStartElement("y");	
		writer.WriteString(data.rotation.eulerAngles.y.ToString("F4", CultureInfo.InvariantCulture));		
		writer.WriteEndElement(); 
		writer.WriteStartElement("z");	
		writer.WriteString(data.rotation.eulerAngles.z.ToString("F4", CultureInfo.InvariantCulture));		
		writer.WriteEndElement(); 
		writer.WriteEndElement(); 
		
		writer.WriteStartElement("Exits");	
		foreach (BlocData.GenericObject exit in data.exits) {
			writer.WriteStartElement("exit");
			writer.WriteAttributeString("name", exit.name);
			// An exit's target comes from childs, not from the exit's own to field, so exits not
			// linked during tree building are saved as -1. Exit transforms are not written.
			writer.WriteAttributeString ("to", data.childs.ContainsKey(exit) ? data.childs[exit].id.ToString() : "-1");
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
		
		writer.WriteStartElement("Obstacles");	
		foreach (BlocData.GenericObject obj in data.obstacles) {
			WriteGenericObject("Obstacle", obj, writer);
		}
		writer.WriteEndElement(); 
		
		writer.WriteEndElement(); 
	}
	
	/// <summary>
	/// Picks the subclass from the first matching attribute, in the order coins, power up, animal,
	/// tutorial, otherwise a plain GenericObject. It then reads the shared name, Position and
	/// Rotation. Position and Rotation, each with x, y and z children, are required; a missing name
	/// becomes an empty string.
	/// </summary>
	static BlocData.GenericObject GetObjectFromNode(XmlNode node) {
		BlocData.GenericObject obj;
		//If coin generator type
		if(node.Attributes["CoinsGentype"] != null){
			obj = new BlocData.CoinsGeneratorData();
		}
		//If its power up, instanciate object
		else if(node.Attributes["PowerIsRandom"] != null){
			obj = new BlocData.PowerUpData();
		}
		//If its animal
		else if(node.Attributes["AnimalWayPointX"] != null){
			obj = new BlocData.AnimalData();
		}
		//If its the tutorial trigger
		else if(node.Attributes["ActionTutorial"] != null){
			obj = new BlocData.TriggerTutorial();
		}
		else
		{
			obj = new BlocData.GenericObject();
		}

		obj.name = node.Attributes["name"] != null ? node.Attributes["name"].Value : string.Empty;
		XmlNode nodePosition = node.SelectSingleNode("Position");
		Vector3 pos = new Vector3(float.Parse(nodePosition.SelectSingleNode("x").InnerText, CultureInfo.InvariantCulture),float.Parse(nodePosition.SelectSingleNode("y").InnerText, CultureInfo.InvariantCulture),float.Parse(nodePosition.SelectSingleNode("z").InnerText, CultureInfo.InvariantCulture));
		obj.position = pos;
		XmlNode nodeRotation = node.SelectSingleNode("Rotation");
		Quaternion rot = Quaternion.Euler (new Vector3(float.Parse(nodeRotation.SelectSingleNode("x").InnerText, CultureInfo.InvariantCulture),float.Parse(nodeRotation.SelectSingleNode("y").InnerText, CultureInfo.InvariantCulture),float.Parse(nodeRotation.SelectSingleNode("z").InnerText, CultureInfo.InvariantCulture)));
		obj.rotation = rot;

		//Coins attributes load
		if(node.Attributes["CoinsGentype"] != null && node.Attributes["CenterX"] != null){
			(obj as BlocData.CoinsGeneratorData).iType = int.Parse(node.Attributes["CoinsGentype"].Value);
			(obj as BlocData.CoinsGeneratorData).iNCoinsJump = int.Parse(node.Attributes["NumCoinsJump"].Value);
			(obj as BlocData.CoinsGeneratorData).fSeparationStraight = float.Parse(node.Attributes["Separationstraight"].Value, CultureInfo.InvariantCulture);
			(obj as BlocData.CoinsGeneratorData).fYOffsetGeneral = float.Parse(node.Attributes["Offsetygeneral"].Value, CultureInfo.InvariantCulture);
			// This block runs only when both CoinsGentype and CenterX exist; a coins element
			// without CenterX keeps the coins type but default settings.
			Vector3 centerPos = Vector3.zero;
			centerPos.x = float.Parse(node.Attributes["CenterX"].Value, CultureInfo.InvariantCulture);
			centerPos.y = float.Parse(node.Attributes["CenterY"].Value, CultureInfo.InvariantCulture);
			centerPos.z = float.Parse(node.Attributes["CenterZ"].Value, CultureInfo.InvariantCulture);
			(obj as BlocData.CoinsGeneratorData).centerPosition = centerPos;
		}
		//Power up attributes load
		if(node.Attributes["PowerIsRandom"] != null){
			(obj as BlocData.PowerUpData).isRandom = node.Attributes["PowerIsRandom"].Value == "1" ? true : false;
		}

		//Animal attributes load
		if(node.Attributes["AnimalWayPointX"] != null){
			(obj as BlocData.AnimalData).wayPoint = new Vector3(float.Parse(node.Attributes["AnimalWayPointX"].Value, CultureInfo.InvariantCulture), float.Parse(node.Attributes["AnimalWayPointY"].Value, CultureInfo.InvariantCulture), float.Parse(node.Attributes["AnimalWayPointZ"].Value, CultureInfo.InvariantCulture));
		}
		
		//Tutorial trigger load
		if(node.Attributes["ActionTutorial"] != null){
			// An unrecognised action string leaves action at the TriggerTutorial default; the
			// other tutorial attributes are then required.
			string action = node.Attributes["ActionTutorial"].Value;
			if(action == "down")
				(obj as BlocData.TriggerTutorial).action = InputManager.INPUT.SWIPE_DOWN;
			else if(action == "up")
				(obj as BlocData.TriggerTutorial).action = InputManager.INPUT.SWIPE_UP;
			else if(action == "left")
				(obj as BlocData.TriggerTutorial).action = InputManager.INPUT.SWIPE_LEFT;
			else if(action == "right")
				(obj as BlocData.TriggerTutorial).action = InputManager.INPUT.SWIPE_RIGHT;
			else if(action == "tap")
				(obj as BlocData.TriggerTutorial).action = InputManager.INPUT.TAP;
			else if(action == "drink")
				(obj as BlocData.TriggerTutorial).action = InputManager.INPUT.TAP_SHIRT;
			else if(action == "none")
				(obj as BlocData.TriggerTutorial).action = InputManager.INPUT.NONE;
				
			(obj as BlocData.TriggerTutorial).endTutorial = node.Attributes["EndTutorial"].Value == "1" ? true : false;
			(obj as BlocData.TriggerTutorial).showDrink = node.Attributes["ShowDrink"].Value == "1" ? true : false;
			(obj as BlocData.TriggerTutorial).showText = node.Attributes["ShowInfo"].Value == "1" ? true : false;
			(obj as BlocData.TriggerTutorial).textInfo = node.Attributes["InfoText"].Value;
			(obj as BlocData.TriggerTutorial).timeHideInfo = float.Parse(node.Attributes["TimeHideInfo"].Value, CultureInfo.InvariantCulture);
		}

		return obj;	
	}
	
	/// <summary>
	/// Exits keep only a name: position and rotation are reset, and the caller fills in the target
	/// index.
	/// </summary>
	static BlocData.GenericObject GetExitFromNode(XmlNode node) {
		BlocData.GenericObject obj = new BlocData.GenericObject();
		
		obj.name = node.Attributes["name"] != null ? node.Attributes["name"].Value : string.Empty;
		obj.position = Vector3.zero;
		obj.rotation = Quaternion.identity;		
		
		return obj;
	}
	
	/// <summary>
	/// The name and id attributes, Position, Rotation and Exits are required, while Obstacles may
	/// be absent. Each exit's to must parse as an integer, with -1 meaning no target.
	/// </summary>
	static BlocData.SubBlocData GetSubBlocFromNode(XmlNode node) {
		BlocData.SubBlocData subBlocData = new BlocData.SubBlocData();
		
		subBlocData.name = node.Attributes["name"].Value;
		subBlocData.id = int.Parse(node.Attributes ["id"].Value);
		
		XmlNode nodePosition = node.SelectSingleNode("Position");
		Vector3 pos = new Vector3(float.Parse(nodePosition.SelectSingleNode("x").InnerText, CultureInfo.InvariantCulture),float.Parse(nodePosition.SelectSingleNode("y").InnerText, CultureInfo.InvariantCulture),float.Parse(nodePosition.SelectSingleNode("z").InnerText, CultureInfo.InvariantCulture));
		subBlocData.position = pos;
		XmlNode nodeRotation = node.SelectSingleNode("Rotation");
		Quaternion rot = Quaternion.Euler (new Vector3(float.Parse(nodeRotation.SelectSingleNode("x").InnerText, CultureInfo.InvariantCulture),float.Parse(nodeRotation.SelectSingleNode("y").InnerText, CultureInfo.InvariantCulture),float.Parse(nodeRotation.SelectSingleNode("z").InnerText, CultureInfo.InvariantCulture)));
		subBlocData.rotation = rot;
		
		XmlNodeList nodeListExit = node.SelectSingleNode("Exits").ChildNodes;
		foreach (XmlNode nodeExit in nodeListExit) {
			BlocData.GenericObject objExit = GetExitFromNode(nodeExit);
			objExit.to = int.Parse(nodeExit.Attributes["to"].Value);					
			subBlocData.exits.Add(objExit);
		}
		
		if(node.SelectSingleNode("Obstacles") != null) {
			XmlNodeList nodeListObstacles = node.SelectSingleNode("Obstacles").ChildNodes;
			foreach (XmlNode nodeObstacle in nodeListObstacles) {
				BlocData.GenericObject objObstacle = GetObjectFromNode(nodeObstacle);
				subBlocData.obstacles.Add(objObstacle);
			}
		}
		
		return subBlocData;
	}
}
