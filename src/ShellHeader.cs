/*
 * Header behaviour for a shell screen: it holds a ShellManager and a controller reference, gives
 * subclasses empty virtual lifecycle hooks to override, and shows one tab foreground at a time.
 */
using UnityEngine;

public class ShellHeader : MonoBehaviour
{

    #region Properties

    public ShellManager     parent;
    public ControlStateController   mainController;

    public GameObject[] TabForegrounds;

    #endregion
    #region MonoBehaviourFunctions

    public ControlStateController Controller {
            get {
				return mainController;
		}
	}
	
    #endregion

    #region CoreMethods

    public virtual void Init() {
    }

    public virtual void OnEnter() {
    }

    public virtual void OnExit() {
	}

    public virtual void SetActiveTabIndex(int index)
    {
        foreach(GameObject go in TabForegrounds)
        {
            go.SetActive(false);
        }

        // An index outside the array, such as -1, leaves every tab foreground hidden.
        if(index >= 0 && index < TabForegrounds.Length)
        {
            TabForegrounds[index].SetActive(true);
        }
    }

	#endregion
}
