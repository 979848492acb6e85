/*
 * Builds and streams a tree of SubBloc pieces ahead of the player. GenerateTree builds the tree
 * from a bloc's data, taking each piece from Game.Instance.factory, and recurses through every
 * exit to a set depth. OnUpdate checks the player's position against the root's exits each frame.
 * Once the player is past the far end of a child, ExtendTree adds one level under every leaf and
 * releases the old root and its untaken branches, so that child becomes the new root.
 * currentSubBloc follows the piece the player has entered; the release methods pass its bloc to
 * Biomes as the restart point.
 */
using UnityEngine;
using System.Collections.Generic;



public class WorldGenerator{
	public SubBloc rootBloc;
	public SubBloc currentSubBloc;
	/// <summary>
	/// Depth used by Regenerate and Ressurrect; Retry builds with GenerateTree's default of 10
	/// instead.
	/// </summary>
	private int depth;
	public bool thereIsWorld;
	public bool bossBlocs;
	
	public WorldGenerator(int _depth){
		depth = _depth;
		thereIsWorld = true;
		bossBlocs = false;
	}


	public void OnUpdate(){

		if (rootBloc == null || !thereIsWorld)
			return;


		//Root sólo tiene hijos por un exit, o no más ha generado un exit
		if(rootBloc.exits.Count == 1){
			// With one exit the reference point lies one piece length past the exit along its
			// forward, using the child's depthDistance when a child exists and the root's own
			// otherwise.
			Vector3 rootExitCurrentDirection = rootBloc.exits[0].gameObject.transform.forward;
			Vector3 rootExitCurrentPosition; 
			if (rootBloc.childs.ContainsKey(rootBloc.exits[0])){
				rootExitCurrentPosition = rootBloc.exits[0].gameObject.transform.position+ rootExitCurrentDirection * rootBloc.childs[rootBloc.exits[0]].info.depthDistance*1.0f;
			}else{
				rootExitCurrentPosition = rootBloc.exits[0].gameObject.transform.position+ rootExitCurrentDirection * rootBloc.info.depthDistance*1.0f;
			}

			Vector3 playerPosition = Game.Instance.playerController.transform.position;
			Vector3 actualDirVector = playerPosition - rootExitCurrentPosition;
			Vector3 entradaDirVector = playerPosition - rootBloc.exits[0].gameObject.transform.position;
			
			// The XZ angle between the exit's forward and the vector from the exit to the player
			// is under 90 once the player has crossed the exit plane, and the child then becomes
			// currentSubBloc.
			float angleBetweenDistances = Vector2.Angle( new Vector2(entradaDirVector.x,entradaDirVector.z),new Vector2(rootExitCurrentDirection.x,rootExitCurrentDirection.z)); 
			if(angleBetweenDistances<90){
				currentSubBloc = rootBloc.childs[rootBloc.exits[0]];
			}
			// Same test against the far point. With the exit at z=0 facing +z and depthDistance
			// 20, a player at z=5 has entered the child but sees the far point ahead (angle 180),
			// so nothing happens; at z=21 both angles are 0 and the tree is extended.
			float angle = Vector2.Angle(new Vector2(actualDirVector.x,actualDirVector.z),new Vector2(rootExitCurrentDirection.x,rootExitCurrentDirection.z)); 
			if(angle<90){
				ExtendTree();
			}
		}else{
			for(int l = 0; l < rootBloc.exits.Count; l++){
				
				Vector3 rootExitCurrentDirection = rootBloc.exits[l].gameObject.transform.forward;
				Vector3 rootExitCurrentPosition; 

				float dot = Vector3.Dot(Game.Instance.playerController.transform.forward, rootExitCurrentDirection); 

				if(dot < -0.1f && dot > 0.1f){
					if (rootBloc.childs.ContainsKey(rootBloc.exits[l])){
						rootExitCurrentPosition = rootBloc.exits[l].gameObject.transform.position+ rootExitCurrentDirection * rootBloc.childs[rootBloc.exits[l]].info.depthDistance*1.0f;
					}else{
						rootExitCurrentPosition = rootBloc.exits[l].gameObject.transform.position+ rootExitCurrentDirection * rootBloc.info.depthDistance*1.0f;
					}
				}else{
					// In this branch the reference point is the exit itself, so both angle tests
					// use the same vector and crossing the exit both marks the child current and
					// extends the tree.
					rootExitCurrentPosition = rootBloc.exits[l].gameObject.transform.position;
				}
			
				Vector3 playerPosition = Game.Instance.playerController.transform.position;

				Vector3 actualDirVector = playerPosition - rootExitCurrentPosition;
				float angle = Vector2.Angle(new Vector2(actualDirVector.x,actualDirVector.z),new Vector2(rootExitCurrentDirection.x,rootExitCurrentDirection.z)); 

				Vector3 entradaDirVector = playerPosition - rootBloc.exits[l].gameObject.transform.position;
				float angleBetweenDistances = Vector2.Angle( new Vector2(entradaDirVector.x,entradaDirVector.z),new Vector2(rootExitCurrentDirection.x,rootExitCurrentDirection.z)); 
	
				if(angleBetweenDistances<90){
					currentSubBloc = rootBloc.childs[rootBloc.exits[l]];
				}
				if(angle<90){
					ExtendTree(rootBloc.exits[l]);
					// Only the first exit found crossed extends the tree and becomes the new root.
					break;
				}
			}	

		}

	}

	public void GenerateTree(int depth = 10){
		int depthPass = depth;
		bossBlocs = false;
		BlocData data = GetRandomBlocData();		
		rootBloc = new SubBloc();
		// depthPass goes by ref because AddSubBlocNode uses it as a shared counter; the root has
		// no parent exit, so it is placed at the player.
		AddSubBlocNode(rootBloc,data.rootSubBloc,ref depthPass,null);
		thereIsWorld = true;
		
	}

	/// <summary>
	/// If the factory returns no object, the node keeps its name and ids but gets no transform,
	/// info, exits or children.
	/// </summary>
	private void AddSubBlocNode(SubBloc container,BlocData.SubBlocData subBlocData,ref int depth,SubBloc.Exit parentExit){

		container.name = subBlocData.name;
				
		container.parent = parentExit == null? null : parentExit.bloc;
		container.blocName = subBlocData.blocName;
		container.id = subBlocData.id;
		

		GameObject randomInstantiate = Game.Instance.factory.GetObject(subBlocData.name);
		if (!randomInstantiate)
			return;

		SubBlocInfo info = randomInstantiate.GetComponent<SubBlocInfo>();
		container.transform = randomInstantiate.transform;
		container.info = info;
		
		
		if(subBlocData.parent == null && parentExit == null){
			// The root sits 0.1 below the player and faces the player's forward, turned by the
			// piece's rotationCorrection.
			randomInstantiate.transform.position = Game.Instance.playerController.transform.position - Vector3.up * 0.1f;
			randomInstantiate.transform.rotation = Quaternion.LookRotation(Game.Instance.playerController.transform.forward,Vector3.up) * Quaternion.Euler(info.rotationCorrection);

		}else{

			// A sub-piece of the same bloc keeps its authored offset, rotated by the parent bloc's
			// fixed forward; any other piece is set half its depthDistance beyond the exit along
			// the exit's forward.
			if(subBlocData.parent != null && (subBlocData.parent.childs.Keys.Count > 0) ){
				Quaternion parentRotation = Quaternion.LookRotation(parentExit.bloc.transform.GetComponent<SubBlocInfo>().GetFixedForward());
				Vector3 correction = parentRotation * subBlocData.position;
				
				randomInstantiate.transform.position = parentExit.bloc.transform.position + correction;
				randomInstantiate.transform.rotation = Quaternion.LookRotation(parentExit.bloc.transform.GetComponent<SubBlocInfo>().GetFixedForward(),Vector3.up) * Quaternion.Euler(info.rotationCorrection);
			}else{
				randomInstantiate.transform.position = parentExit.gameObject.transform.position + parentExit.gameObject.transform.forward * info.depthDistance *0.5f;
				randomInstantiate.transform.rotation = Quaternion.LookRotation(parentExit.gameObject.transform.forward,Vector3.up) * Quaternion.Euler(info.rotationCorrection);
			}
		}
		
		randomInstantiate.SetActive(true);
		
		container.SetExits(subBlocData);
		container.SetObstacles(subBlocData);

		// The counter drops by one on entry and each child call adds one back after it returns, so
		// siblings see the same remaining depth; GenerateTree(10) builds ten levels, and a depth
		// of 1 builds only the node itself.
		depth = depth -1;
		
		if(depth != 0){
			for(int i = 0 ; i< subBlocData.exits.Count; i++){
				container.childs.Add( container.exits[i] ,new SubBloc() );

				BlocData.SubBlocData dataToProcess;

				// An exit with no authored child data starts the root of a fresh bloc from
				// GetRandomBlocData.
				if( !subBlocData.childs.ContainsKey(subBlocData.exits[i]) ){
					dataToProcess = GetRandomBlocData().rootSubBloc;
				}else{
					dataToProcess = subBlocData.childs[subBlocData.exits[i]];
				}
				
				SubBloc childBloc = container.childs[container.exits[i]];

				AddSubBlocNode(childBloc,dataToProcess,ref depth,container.exits[i]);
				depth = depth +1;
			}
		}

	}

	private void ExtendTree( SubBloc.Exit exitChoosen = null){
	  	// Leaves are extended before the root is released, because the release needs the root's
	  	// children still linked.
	  	ExtendNode(rootBloc);
		RelaseRootAndHop(exitChoosen);
	}
	
	/// <summary>
	/// Output of GetCorrectSubBlocData; reset to null before each search so a failed search leaves
	/// it null.
	/// </summary>
	BlocData.SubBlocData correctData;

	/// <summary>
	/// Depth-first search of the bloc data for the entry whose id matches the node; other branches
	/// are still searched after a match, so with repeated ids the last one visited wins.
	/// </summary>
	private void GetCorrectSubBlocData(BlocData.SubBlocData data, SubBloc node){
		if (data.id == node.id){
			correctData = data;
			return;
		}else{
			for( int i =0; i< data.exits.Count; i++){

				if( data.childs.ContainsKey(data.exits[i]) ){
					GetCorrectSubBlocData(data.childs[data.exits[i]],node);
				}			

			}
		}
	
	}
	
	/// <summary>
	/// Releases children before their parent and skips any child behind the except exit, so that
	/// branch stays built.
	/// </summary>
	private void ReleaseNode(SubBloc node, SubBloc.Exit except)
	{

		if (node == null)
			return;

		for(int i = 0; i < node.exits.Count; i++){

			if (node.childs.ContainsKey(node.exits[i]) && node.exits[i]!=except){
	
				ReleaseNode(node.childs[node.exits[i]],except);
			}
		}

		node.Release();

	}

	private void RelaseRootAndHop(SubBloc.Exit exitChoosen = null){

		// With one exit only the root is released; otherwise the root and every branch but the
		// chosen exit's are released.
		if(rootBloc.exits.Count == 1){
			SubBloc tempNode = rootBloc.childs[rootBloc.exits[0]];
			rootBloc.Release();
			rootBloc = tempNode;	
		}else{

			SubBloc tempNode = rootBloc.childs[exitChoosen];

			ReleaseNode(rootBloc,exitChoosen);

			rootBloc = tempNode;

		}
	}
	
	/// <summary>
	/// Walks down to every node with an exit that has no child. It finds that node's data in its
	/// bloc by id and adds one piece there with depth 1, so the new piece gets no children of its
	/// own yet.
	/// </summary>
	private void ExtendNode(SubBloc node){
		for(int i = 0; i < node.exits.Count; i++){
			if (node.childs.ContainsKey(node.exits[i])){
				SubBloc actualNode = node.childs[node.exits[i]];
				ExtendNode(actualNode); 

			} else {

				correctData = null;
				BlocData.SubBlocData data = BlocsData.dBlocs[node.blocName].rootSubBloc;
				GetCorrectSubBlocData(data,node);
			
				if (correctData != null) {
					int depth = 1;
					BlocData.SubBlocData dataToProcess;
			
					if( !correctData.childs.ContainsKey(correctData.exits[i]) ){
						dataToProcess = GetRandomBlocData().rootSubBloc;
					}else{
						dataToProcess = correctData.childs[correctData.exits[i]];
					}
					
					node.childs.Add( node.exits[i] ,new SubBloc() );
					
					AddSubBlocNode(node.childs[node.exits[i]],dataToProcess,ref depth,node.exits[i]);
				
				}

			}

		}
	}
	

	/// <summary>
	/// Fully random when the game asks for it. Otherwise the tutorial bloc is served once, since
	/// the flag is cleared as it is returned, and after that Biomes chooses.
	/// </summary>
	private BlocData GetRandomBlocData(){
		//Con esto lo generamos todo aleatorio
		if (Game.Instance.GenerateRandomBlocs)
		{
			List<string> names = new List<string>(BlocsData.dBlocs.Keys);
			int rand = UnityEngine.Random.Range(0, names.Count);
			string name = names[rand];
			BlocData randomDataParent = BlocsData.dBlocs[name];
			return randomDataParent;
		} else	if (GlobalData.bTutorial){
			GlobalData.bTutorial = false;
			return BlocsData.dBlocs["Bloc_Tutorial"];
		}else{
		return Biomes.getBloc();
		}
	}

	public void Retry(){



		thereIsWorld = false;
		bossBlocs = false;
		if(rootBloc == null)
			return;
		
		Biomes.reset ();
		Game.Instance.playerController.powerController.StopAllPowers();
		ReleaseNode(rootBloc,null);
		rootBloc = null;
		
		// The player goes to the origin before GenerateTree because the root piece is placed at
		// the player's position; the player is lifted to y = 1 afterwards and the pursuer put on
		// the same spot.
		Game.Instance.playerController.transform.position = new Vector3(0,0,0);
		Game.Instance.factory.Clean();

		GenerateTree();

			Game.Instance.playerController.transform.position = new Vector3(0,1,0);
		
		Game.Instance.pursuerController.transform.position = Game.Instance.playerController.transform.position;

		Game.Instance.cameraController.ChangeState(ECameraState.CS_INGAME);	
		Game.Instance.pursuerController.ChangeState(EPursuerStates.PURSUER_HIDDEN);
		Game.Instance.playerController.CurrentState.EnterPursuer();

		GlobalData.ui.uiGame.ShowDrink(false);
		AudioManager.instance.PlayVoiceInitGame();
	}
	
	public void ReleaseAll(){


		thereIsWorld = false;

		if(rootBloc == null)
			return;
		
		// Outside the tutorial the bloc the player was in becomes the restart point; in the
		// tutorial the score, bug counter and biomes are reset instead.
		if(!GlobalData.bTutorial){
			// Before the first piece is passed there is no bloc to start again from.
			if(currentSubBloc != null)
				Biomes.setBlocToStart(currentSubBloc.blocName);
		}
		else{
			GlobalData.fakeScore = 0;
			GlobalData.score = 0;
			GlobalData.ui.uiGame.comptadorBitxos = 0;
			Biomes.reset ();
		}


		Game.Instance.playerController.powerController.StopAllPowers();
		ReleaseNode(rootBloc,null);
		rootBloc = null;
		
		Game.Instance.playerController.transform.position = new Vector3(0,0,0);
		Game.Instance.factory.Clean();

	}
	
	/// <summary>
	/// Unlike ReleaseAll it leaves powers running and the player where they are, and cleans the
	/// factory with true.
	/// </summary>
	public void ReleaseAllPowerArrow(){
		
		
		thereIsWorld = false;
		
		if(rootBloc == null)
			return;
		
		// Before the first piece is passed there is no bloc to start again from.
		if(currentSubBloc != null)
			Biomes.setBlocToStart(currentSubBloc.blocName);
		
		ReleaseNode(rootBloc,null);
		rootBloc = null;
		Game.Instance.factory.Clean(true);
		
	}
	
	
	public void Regenerate(){
		GenerateTree(depth);
	}
	
	
	
	public void Ressurrect(){

		// The tutorial shirt revives the player in place, 3 forward and 1 up, without rebuilding
		// the world, and only once since the flag is cleared.
		if (GlobalData.shirtAvailableTutorial && GlobalData.isInTutorial) {

			GlobalData.ui.uiGame.RemoveSwipeGUI();

			Time.timeScale = 1;
			GlobalData.ui.uiGame.uiSaveMe.gameObject.SetActive (false);
			Game.Instance.playerController.powerController.StopAllPowers ();

			GlobalData.shirtAvailableTutorial = false;

			Game.Instance.playerController.transform.position += Game.Instance.playerController.transform.forward*3;
			Game.Instance.playerController.transform.position += Game.Instance.playerController.transform.up*1;

			Game.Instance.pursuerController.ChangeState(EPursuerStates.PURSUER_HIDDEN);
			Game.Instance.playerController.ChangeState(EPlayerState.PS_RUNNING);

			return;
		}


		if (GlobalData.isInTutorial) {
			// Setting bTutorial makes ReleaseAll take its tutorial branch. It also makes
			// GetRandomBlocData return the tutorial bloc for the new root when blocs are not fully
			// random.
			GlobalData.bTutorial = true;
		}
		ReleaseAll();
		GlobalData.ui.uiGame.RemoveSwipeGUI();
		Time.timeScale = 1;
		
		GenerateTree(depth);
		Game.Instance.playerController.changeDir = 0;
		Game.Instance.playerController.velUp = Vector3.zero;
		Game.Instance.playerController.velForward = Vector3.zero;
		Game.Instance.playerController.velLateral = Vector3.zero;

			// ReleaseAll left the player at the origin, so the new tree is built there and the
			// player is then dropped in at y = 2.5 with the pursuer one unit behind.
			Game.Instance.playerController.transform.position = new Vector3(0,2.5f,0);

		Game.Instance.playerController.CurrentState.ExitPursuer();
		Game.Instance.cameraController.ChangeState(ECameraState.CS_INGAME);	
		Game.Instance.playerController.ChangeState(EPlayerState.PS_RUNNING);		
		Game.Instance.pursuerController.transform.position = Game.Instance.playerController.transform.position - Game.Instance.playerController.transform.forward;
		Game.Instance.pursuerController.ChangeState(EPursuerStates.PURSUER_HIDDEN);

		GlobalData.ui.uiGame.ShowDrink(false);
	}
}
