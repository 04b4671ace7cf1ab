/*
 * Holds a tutorial dialogue as a list of nodes and a cursor to the current one. LoadDialogueTree
 * picks a text resource from the saved language setting, parses its JSON into DialogueNode objects
 * and points the cursor at the first. The getters then read fields of that node, and SetNextNode
 * moves the cursor. The loader must run before any getter, since actualNode is unset until then.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialConversation {

	public bool loaded = false;
	protected TextAsset dialogueFile;
	protected List<DialogueNode> conversationNodes;

	protected DialogueNode actualNode;
	protected JSONObject jsonDialogue;

	protected int nodeIndex;

	public TutorialConversation () {
		conversationNodes = new List<DialogueNode> ();
	}

	public void LoadDialogueTree () {
		// Only values 0 to 12 select a file; any other value leaves dialogueFile as it was.
		if(PlayerPrefs.GetInt("language") == 0){
			dialogueFile = Resources.Load ("TutorialEventTreeENG") as TextAsset;
		}else if(PlayerPrefs.GetInt("language") == 1){
			dialogueFile = Resources.Load ("TutorialEventTreeESP") as TextAsset;
		}else if(PlayerPrefs.GetInt("language") == 2){
			dialogueFile = Resources.Load ("TutorialEventTreePOR") as TextAsset;
		}else if(PlayerPrefs.GetInt("language") == 3){
			dialogueFile = Resources.Load ("TutorialEventTreeCHS") as TextAsset;
		}else if(PlayerPrefs.GetInt("language") == 4){
			dialogueFile = Resources.Load ("TutorialEventTreeCHT") as TextAsset;
		}else if(PlayerPrefs.GetInt("language") == 5){
			dialogueFile = Resources.Load ("TutorialEventTreeGER") as TextAsset;
		}else if(PlayerPrefs.GetInt("language") == 6){
			dialogueFile = Resources.Load ("TutorialEventTreeRU") as TextAsset;
		}else if(PlayerPrefs.GetInt("language") == 7){
			dialogueFile = Resources.Load ("TutorialEventTreeTRK") as TextAsset;
		}else if(PlayerPrefs.GetInt("language") == 8){
			dialogueFile = Resources.Load ("TutorialEventTreeJP") as TextAsset;
		}else if(PlayerPrefs.GetInt("language") == 9){
			dialogueFile = Resources.Load ("TutorialEventTreeFR") as TextAsset;
		}else if(PlayerPrefs.GetInt("language") == 10){
			dialogueFile = Resources.Load ("TutorialEventTreeKR") as TextAsset;
		}else if(PlayerPrefs.GetInt("language") == 11){
			dialogueFile = Resources.Load ("TutorialEventTreeENG") as TextAsset;
		}else if(PlayerPrefs.GetInt("language") == 12){
			dialogueFile = Resources.Load ("TutorialEventTreeAB") as TextAsset;
		}

		// The nodes are taken from the first element of the parsed root, which must be a list of
		// objects.
		jsonDialogue = new JSONObject (dialogueFile.text, -2, false, false).list [0];

		for (nodeIndex = 0; nodeIndex < jsonDialogue.Count; nodeIndex++) {
			// Numeric fields arrive as floats in n and are truncated by the int cast; nodeText is
			// read as a string.
			DialogueNode newNode = new DialogueNode ((int)jsonDialogue.list [nodeIndex] ["nodeID"].n,
				                       jsonDialogue.list [nodeIndex] ["nodeText"].str,
				                       (int)jsonDialogue.list [nodeIndex] ["colorBalloon"].n,
				                       (int)jsonDialogue.list [nodeIndex] ["sizeBalloon"].n,
				                       (int)jsonDialogue.list [nodeIndex] ["destinationNodeID"].n);
			AddNode (newNode);
		}
		loaded = true;
		// Requires at least one node; the first entry in file order becomes current.
		actualNode = conversationNodes[0];
	}

	public int TutorialNodeId () {
		return actualNode.nodeID;
	}

	public string CatNodeText () {
		return actualNode.nodeText;
	}

	public int CatColorBalloon () {
		return actualNode.nodeColorBalloon;
	}

	public int CatSizeBalloon () {
		return actualNode.nodeSizeBalloon;
	}

	public int DestinationNode () {
		return actualNode.destinationNode;
	}

	private void AddNode (DialogueNode node) {
		if (node == null) {
			return;
		}
		conversationNodes.Add (node);
	}

	/// <summary>
	/// The argument is a list position, not a nodeID, and must be below the node count; negative
	/// values leave the current node unchanged.
	/// </summary>
	public void SetNextNode (int nextNodeIndex) {
		if (nextNodeIndex >= 0) {
			actualNode = conversationNodes [nextNodeIndex];
		}
	}

}
