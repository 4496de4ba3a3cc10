// One game state: its id and the scene it plays in.
public class StateBase
{
	public StateID ID { get; private set; }
	public string SceneName { get { return ID == StateID._NONE ? string.Empty : ID.ToString(); } }

	public StateBase(StateID id) { ID = id; }
}
