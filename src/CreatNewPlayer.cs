/*
 * Swaps in a different player partway through a level. The object drifts downward each frame, and
 * when it touches the scene layer it replaces the current player at the same position. It then
 * records the old and new player indices, points the camera and follower at the new player,
 * refreshes skill cooldowns and recycles itself.
 */
using UnityEngine;

/// <summary>
/// 关卡中换角色
/// </summary>
public class CreatNewPlayer : MonoBehaviour {

	public GameObject DeadEffect;
	public ChapterNewPlayer[] chapterNewPlayer;
	public float MoveSpeed;

	private Transform MyTF;

	// Use this for initialization
	void Awake () {
		MyTF = transform;
	}
	
	// Update is called once per frame
	void Update () {
		MyTF.Translate(MoveSpeed * -Vector3.up * Tool.deltaTime);
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.layer==Data.self.sceneLayer) {
			if(Player.self!=null){
				CameraMgr.self.shakeScreen(ShakeType.shakeType1);

				Vector3 playerPos=Player.self.transform.position;
				Destroy(Player.self.gameObject);
				Data.self.objectPool.SetSpawn(DeadEffect,playerPos,Quaternion.identity,null,true);
				Instantiate(GamePlayers.self.players[getPlayerId()],playerPos,Quaternion.identity);
				Player.self.IsShiYong=true;
				// The previous index must be saved here, before curPlayerI is overwritten on the
				// next line.
				Data.self.tryLastPlayerI=Data.self.curPlayerI;
				Data.self.curPlayerI=getPlayerId();
				CameraMgr.self.SetFollowTarget(Player.self.transform);
				FollowC.self.setPlayerself(Player.self);
				if(GamePanel.self)
					GamePanel.self.GetSkillCD();
				Pool.SetRecycleOrDestroy(gameObject);
				Player.self.SetTryAudioClip();
			}

		}

	}

	/// <summary>
	/// The first entry matching the selected chapter wins, and no match falls back to player 0.
	/// </summary>
	int getPlayerId(){
		for (int i = 0; i < chapterNewPlayer.Length ; i++) {
			if(Data.self.selectChapterI==chapterNewPlayer[i].chapterI)
				return chapterNewPlayer[i].playerI;
		}
		return 0;
	}

	[System.Serializable]
	public class ChapterNewPlayer{
		public int chapterI;
		public int playerI;
	}
}
