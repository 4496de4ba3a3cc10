using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Moves between game states: loads the state's scene and keeps the states left behind for BackState.
public class StateManager : Singleton<StateManager>
{
	Stack<StateBase> backStack = new Stack<StateBase>();
	StateBase current = new StateBase(StateID._NONE);

	public StateBase CurrentState { get { return current; } }

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void GotoState(StateID id)
	{
		backStack.Push(current);
		ChangeState(new StateBase(id));
	}

	// Returns to the previous state; with none left it stays.
	public void BackState()
	{
		if (backStack.Count > 0)
			ChangeState(backStack.Pop());
	}

	void ChangeState(StateBase state)
	{
		current = state;
		if (state.SceneName.Length > 0)
			StartCoroutine(LoadScene(state));
	}

	IEnumerator LoadScene(StateBase state)
	{
		yield return Application.LoadLevelAsync(state.SceneName);
		// Popups waiting for this scene may show now.
		if (current == state && Singleton<PopupManager>.IsState)
			Singleton<PopupManager>.Instance.OnChangeCompleteScene();
	}
}
