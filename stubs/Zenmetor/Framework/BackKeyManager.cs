// Stands in for the maker's Android back-key manager: keeps the stack of objects the back key would close.
using System.Collections.Generic;
using UnityEngine;

public class BackKeyManager
{
	public static BackKeyManager Instance = new BackKeyManager();

	public Stack<GameObject> Stack = new Stack<GameObject>();

	public void AddToStack(GameObject go)
	{
		Stack.Push(go);
	}
}
