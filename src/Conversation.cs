/*
 * Shows a timed speech bubble for one of two speakers over a world position. conversation picks
 * the dialogue set whose kind matches the selected chapter's target type; chapters of type
 * Resuce_Animal_Mode use the Resuce_Animal set. It then takes the entry for the given role, fills
 * that speaker's text and plays its audio. After speakSecond seconds it hides the bubble and sets
 * Player.isCanShowDialogue back to true.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Conversation : MonoBehaviour {
    public GameObject XiongDa;
	public GameObject XiongEr;
	public Text TextXiongDa;
	public Text TextXiongEr;
	public Dialoue[] PlayerDialogues;
	float speakTm;
	public void conversation(RoleType type, Vector3 position) {
		ChapterMgr.ChapterContrl chapterContrl = ChapterMgr.self.chaptersCtrl[Data.self.selectChapterI];
		Dialoue tempDialoue = null;
		if (chapterContrl.chapterType == ChapterTargetType.Resuce_Animal_Mode) {
			tempDialoue = PlayerDialogues.Where(q => q.kind == ChapterTargetType.Resuce_Animal).FirstOrDefault();
		} else {
			tempDialoue = PlayerDialogues.Where(q => q.kind == chapterContrl.chapterType).FirstOrDefault();
		}
		TypeDia typeDia = tempDialoue.typeDias.Where(q => q.type == type).FirstOrDefault();
		// Any role other than XiongDa is shown in the XiongEr bubble.
		if (typeDia.type == RoleType.XiongDa) {
			XiongDa.SetActive (true);
			XiongEr.SetActive (false);
			TextXiongDa.text = typeDia.word;
		} else {
			XiongEr.SetActive (true);
			XiongDa.SetActive (false);
			TextXiongEr.text = typeDia.word;
		}
		SetPos (position);
		SoundEffectMgr.self.SetPlayEffectAC(typeDia.speakAudio);
		speakTm = typeDia.speakSecond;
		StartCoroutine (PlaneSpeak (typeDia));
	}
	IEnumerator PlaneSpeak(TypeDia typeDia) {
		yield return new WaitForSeconds (speakTm);
		XiongDa.SetActive (false);
		XiongEr.SetActive (false);
		Player.self.isCanShowDialogue = true;
		gameObject.SetActive (false);
	}
	/// <summary>
	/// 设置位置
	/// </summary>
	/// <param name="pos"></param>
	void SetPos(Vector3 pos) {
		Vector3 tempPos = Vector3.zero;
		// The world point is projected to the screen through the main camera and then back into
		// the UI camera's space, with z fixed at 1.
		tempPos = Camera.main.WorldToScreenPoint(pos);
		tempPos = UiMgr.self.UICamera.ScreenToWorldPoint(tempPos);
		tempPos.z = 1;
		transform.position = tempPos;
	}

	[System.Serializable]
	public class TypeDia {
	    public RoleType type;
		public string word;
		public AudioClip speakAudio;
		public float speakSecond;
	}

	[System.Serializable]
	public class Dialoue {
	    public ChapterTargetType kind;
	    public TypeDia[] typeDias;
	}
}
