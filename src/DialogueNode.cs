/// <summary>
/// One line of the tutorial dialogue, as TutorialConversation reads it from its file: the cat's
/// text, the balloon's colour and size, and the node that follows.
/// </summary>
public class DialogueNode {

	public int nodeID;
	public string nodeText;
	public int nodeColorBalloon;
	public int nodeSizeBalloon;
	public int destinationNode;

	public DialogueNode (int nodeID, string nodeText, int colorBalloon, int sizeBalloon, int destinationNode) {
		this.nodeID = nodeID;
		this.nodeText = nodeText;
		this.nodeColorBalloon = colorBalloon;
		this.nodeSizeBalloon = sizeBalloon;
		this.destinationNode = destinationNode;
	}
}
