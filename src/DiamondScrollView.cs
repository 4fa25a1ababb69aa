/*
 * Diamond top-up panel. Each DiamondBuyData holds a payment id that keys PaymentData.self.DicData,
 * which supplies the amount, the price and the purchase itself. Awake wires the buy buttons, Start
 * fills the labels once, and a clicked index goes to BtnBuy. BtnBuy either opens a gift panel or
 * calls Payment.SetBuy; on both paths the diamonds are added, the save written and a charge logged
 * only inside the completion callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class DiamondBuyData
{
    public int paymentID;
}

public class DiamondScrollView : MonoBehaviour {
    [Serializable]
    public class ShowCompentTF {				//显示页面中相应的物体
        public SpriteNumber buyNumTF;
        public Text getNumTF;
        public SpriteNumber costNumTX;
    }

    public Button[] btnBuyTF;
    public ShowCompentTF[] showTF;

    public DiamondBuyData[] diamondBuyDatas;

    void Awake() {
        for (int i = 0; i < btnBuyTF.Length; i++) {
            EventTriggerListener.Get (btnBuyTF[i].gameObject).onClick = OnButtonClick;
        }
    }

    void Start () {
        showDiamondBuyDatas ();
    }
	
	void Update () {
	
	}


    public void showDiamondBuyDatas () {
        for (int i = 0; i < showTF.Length; i++) {
            // The loop stops at the shorter of showTF and diamondBuyDatas, so extra display slots
            // keep the values they have in the scene.
            if (i >= diamondBuyDatas.Length) {
                break;
            }
            showTF[i].buyNumTF.setNumber(PaymentData.self.DicData[diamondBuyDatas[i].paymentID].nums);
            int extraNum = 0;			//赠送多少个
            if (extraNum != 0) {
                showTF[i].getNumTF.text = "额外赠送" + extraNum + "钻石";
                showTF[i].getNumTF.gameObject.SetActive(true);
            } else {
                showTF[i].getNumTF.gameObject.SetActive(false);
            }
            // Price is cast to int, so a fractional price is truncated: 6.5 shows as 6.
            showTF[i].costNumTX.setNumber((int)PaymentData.self.DicData[diamondBuyDatas[i].paymentID].Price);
        }
    }


    void OnButtonClick(GameObject go) {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        for (int i = 0; i < btnBuyTF.Length; i++) {
            if (go == btnBuyTF [i].gameObject) {
                BtnBuy (i);
                return;
            }
        }
    }

    public void BtnBuy(int index) {
        // The index is copied into a local that the callbacks capture, and they read the amount
        // from DicData again when the purchase completes.
        int t = index;
        if (AldeniaManager.self.beGetBWC) {
            PanelGiftNoNormal.OpenPanel(diamondBuyDatas[index].paymentID, RoleType.T_Tank, 0, () => {
                Data.self.saveDiamond += PaymentData.self.DicData[diamondBuyDatas[t].paymentID].nums;
                Data.self.SetSaveData();
                ChargeLog log = new ChargeLog(diamondBuyDatas[t].paymentID, 1);
                Logment.self.setCharge(log);
            });

            return;
        }
        Payment.self.SetBuy(diamondBuyDatas[index].paymentID, () => {
            Data.self.saveDiamond += PaymentData.self.DicData[diamondBuyDatas[t].paymentID].nums;
            Data.self.SetSaveData();
            ChargeLog log = new ChargeLog(diamondBuyDatas[t].paymentID, 1);
            Logment.self.setCharge(log);

        });
    }
    

}
