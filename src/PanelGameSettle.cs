/*
 * Keeps a panel alive across scene loads. Enabling it pauses time and pushes an exitPanel callback
 * onto UiMgr.PanelAction, and disabling it unpauses and pops the last entry.
 */
using UnityEngine;

public class PanelGameSettle:MonoBehaviour {

	void Awake(){
		DontDestroyOnLoad(gameObject);
	}
	// Use this for initialization
	void Start () {
	
	}
	void OnEnable(){
		TimeScale.SetPause(true);
		UiMgr.self.PanelAction.Add(delegate {
			exitPanel();
		});
	}
	void OnDisable(){
		TimeScale.SetPause(false);
		// The count check keeps RemoveAt from running on an empty list.
		if(UiMgr.self.PanelAction.Count>=1){
			UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count-1);
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
	public void openPanel(){
		gameObject.SetActive(true);
	}
	public void exitPanel(){
		gameObject.SetActive(false);
	}
}
