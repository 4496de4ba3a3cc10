using System.Collections.Generic;
using Common;

// State of each tutorial: None when it is not running.
public class TutorialManager : Singleton<TutorialManager>
{
	void Awake() { DontDestroyOnLoad(gameObject); }

	Dictionary<string, ETutorialState> states = new Dictionary<string, ETutorialState>();

	public static ETutorialState GetState(ETutorialType type)
	{
		ETutorialState state;
		if (IsState && Instance.states.TryGetValue(type.ToString(), out state))
			return state;
		return ETutorialState.None;
	}

	public void SetState(ETutorialType type, ETutorialState state)
	{
		states[type.ToString()] = state;
	}

	// Finishes the current event of the group's tutorial if it is running.
	public void TryCurrentEventFinish(TutorialGroup group)
	{
		ETutorialState state;
		if (states.TryGetValue(group.ToString(), out state) && state != ETutorialState.None)
			states[group.ToString()] = ETutorialState.Finish;
	}
}
