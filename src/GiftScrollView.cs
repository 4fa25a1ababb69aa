/*
 * Gift-pack shop panel that sorts packs into slots by purchase state. ShowDetials walks sdkIds in
 * order and decides, per pack id, whether the pack can still be bought. Buyable packs fill slots
 * from the front (count) and bought packs fill them from the back (index), so unbought packs
 * always come first. Each filled slot records in curSdkId the pack id and a bought flag, which
 * BtnBuy later reads by slot index to open the pack's panel or start a payment. For packs 5 and
 * 21, a special-price marker is moved under the slot's button when the price is below 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftScrollView : MonoBehaviour
{
    public Texture[] itemImgSprs;

    public GameObject[] showItemObj;

    public RawImage[] itemImgs;

    public Button[] btnBuyTF;

    public Transform[] alreadyBuyTF;

    public SpriteNumber[] priceNum;

    public Transform specialpriceTF;
    public Transform specialPrice001TF;

    /// <summary>
    /// This is the local position of specialpriceTF, captured in Awake; after reparenting, both
    /// special-price markers are placed at it, so it is also used for specialPrice001TF.
    /// </summary>
    Vector3 initPos;

    //必须和UI对应
    private int[] sdkIds = new int[]
    {
		3,
		4,
		25,
		26,
		27,
		5,
		15,
		21,
		24
    };

    /// <summary>
    /// Per slot, [0] is the pack id and [1] is 1 if bought, 0 if not. Only ShowDetials fills it, so
    /// BtnBuy relies on it having run, which OnEnable ensures.
    /// </summary>
    private int[][] curSdkId = new int[9][];

    void Awake()
    {
        for (int i = 0; i < btnBuyTF.Length; i++)
        {
            EventTriggerListener.Get(btnBuyTF[i].gameObject).onClick = OnButtonClick;
        }
        initPos = new Vector3(specialpriceTF.localPosition.x, specialpriceTF.localPosition.y, specialpriceTF.localPosition.z);
    }

    void OnEnable()
    {
        ShowDetials();
    }

    public void ShowDetials()
    {
        int count = 0;

        // Every slot is shown first; only pack 21's branch can hide its slot again.
        for (int i = 0; i < showItemObj.Length; i++)
        {
            showItemObj[i].SetActive(true);
        }

        // Bought packs are placed from the last slot down. With all nine ids and packs 3 and 5
        // bought, 3 goes to slot 8 and 5 to slot 7, while the other seven fill slots 0 to 6, so
        // the slot arrays need as many entries as sdkIds.
        int index = sdkIds.Length - 1;
        for (int i = 0; i < sdkIds.Length; i++)
        {
            int type = sdkIds[i];
            // bo is true while the pack can still be bought; pack 15 is always buyable.
            bool bo = false;
            //礼包逻辑
            if (type == 3)
            {
                if (!PanelGiftRole1CJ.CheckBuy())
                {
                    bo = true;
                }
                else
                {
                    bo = false;
                }
            }
            else if (type == 4)
            {
                if (!PanelGiftRole2WD.CheckBuy())
                {
                    bo = true;
                }
                else
                {
                    bo = false;
                }
            }
            else if (type == 25)
            {
                if (Data.self.saveVip1 == false)
                {
                    bo = true;
                }
                else
                {
                    bo = false;
                }
            }
            else if (type == 26)
            {
                if (Data.self.saveVip2 == false)
                {
                    bo = true;
                }
                else
                {
                    bo = false;
                }
            }
            else if (type == 27)
            {
                if (Data.self.saveVip3 == false)
                {
                    bo = true;
                }
                else
                {
                    bo = false;
                }
            }
            else if (type == 5)
            {
                if (Data.self.saveBuyGiftQGLW == false)
                {
                    bo = true;
                }
                else
                {
                    bo = false;
                }
            }
            else if (type == 15)
            {
                bo = true;
            }
            else if (type == 21)
            {
                if (Data.self.saveBuyGift_001 == false)
                {
                    bo = true;
                }
                else
                {
                    bo = false;
                }
            }
            else if (type == 24)
            {
                if (!PanelGiftSpecialGold.CheckBuy())
                {
                    bo = true;
                }
                else
                {
                    bo = false;
                }
            }

            if (bo)
            {
                int[] arrItem = new int[2];
                // The icon is picked by the pack's position i in sdkIds, not by slot, so
                // itemImgSprs must follow the sdkIds order.
                itemImgs[count].texture = itemImgSprs[i];      //每种礼包显示相应礼物图标。
                arrItem[0] = type;
                arrItem[1] = 0;         //未买
                btnBuyTF[count].gameObject.SetActive(true);
                alreadyBuyTF[count].gameObject.SetActive(false);
                curSdkId[count] = arrItem;


                float price = PaymentData.self.DicData[type].Price;

                if (type == 5)
                {
                    // A price below 1 shows the special marker instead of the number, and the
                    // marker is reparented under this slot's button so it moves with the slot.
                    if (price < 1)
                    {
                        specialpriceTF.gameObject.SetActive(true);
                        specialpriceTF.SetParent(btnBuyTF[count].transform);
                        specialpriceTF.localPosition = new Vector3(initPos.x, initPos.y, initPos.z);
                        priceNum[count].gameObject.SetActive(false);
                    }
                    else
                    {
                        specialpriceTF.gameObject.SetActive(false);
                        priceNum[count].setNumber((int)price);
                        priceNum[count].gameObject.SetActive(true);
                    }
                }
                else if (type == 21)
                {
                    if (InitSet.self.popUpPayment)
                    {
                        showItemObj[count].SetActive(true);
                    }
                    // This check runs after the popUpPayment one, so when beShowGift001 is false
                    // or beDisappear001 is set, the slot is hidden whatever popUpPayment says.
                    if (AldeniaManager.self.beShowGift001 == false 
                        || InitSet.self.beDisappear001)
                    {
                        showItemObj[count].SetActive(false);
                    }

                    if (price < 1)
                    {
                        specialPrice001TF.gameObject.SetActive(true);
                        specialPrice001TF.SetParent(btnBuyTF[count].transform);
                        specialPrice001TF.localPosition = new Vector3(initPos.x, initPos.y, initPos.z);
                        priceNum[count].gameObject.SetActive(false);
                    }
                    else
                    {
                        specialPrice001TF.gameObject.SetActive(false);
                        priceNum[count].setNumber((int)price);
                        priceNum[count].gameObject.SetActive(true);
                    }
                }
                else
                {
                    priceNum[count].setNumber((int)price);
                    priceNum[count].gameObject.SetActive(true);
                }

                count++;
            }
            else
            {
                int[] arrItem = new int[2];
                itemImgs[index].texture = itemImgSprs[i];      //每种礼包显示相应礼物图标。
                arrItem[0] = type;
                arrItem[1] = 1;           //已买
                btnBuyTF[index].gameObject.SetActive(false);
                alreadyBuyTF[index].gameObject.SetActive(true);
                curSdkId[index] = arrItem;
                index--;
            }

            // This runs on every pass of the loop, so once pack 5 or 21 is recorded as bought its
            // marker stays hidden, even though the bought branch never touches it.
            if (Data.self.saveBuyGiftQGLW == true)
            {
                specialpriceTF.gameObject.SetActive(false);
            }
            if (Data.self.saveBuyGift_001 == true)
            {
                specialPrice001TF.gameObject.SetActive(false);
            }
        }
    }

    void OnButtonClick(GameObject go)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        for (int i = 0; i < btnBuyTF.Length; i++)
        {
            if (go == btnBuyTF[i].gameObject)
            {
                BtnBuy(i);
                return;
            }
        }
    }


    //这里分为直接打开界面和充值接口。
    //参数值表示SDK的礼包ID
    public void BtnBuy(int index)
    {
        // A bought slot ignores the click, and its buy button is hidden as well.
        if (curSdkId[index][1] == 1)		//已经买过
        {
            return;
        }
        int numId = curSdkId[index][0];
        // In this mode the pack's own panel opens and no payment starts here; an id missing from
        // the switch falls through to the payment below.
        if (AldeniaManager.self.beGetBWC || InitSet.self.beTestGiftInShop)
        {
            switch (numId)
            {
                case 3:
                    PanelGiftRole1CJ.OpenPanel(false, false);
                    return;
                case 4:
                    PanelGiftRole2WD.OpenPanel(false);
                    return;
                case 25:
                    PanelVip_Gold.OpenPanel(false);
                    return;
                case 26:
                    PanelVip_Diamond.OpenPanel(false);
                    return;
                case 27:
                    PanelVip_ZhiZun.OpenPanel(false, false);
                    return;
                case 5:
                    PanelGiftQGLW.OpenPanel();
                    return;
                case 15:
                    PanelGiftYSQ.OpenPanel(true);
                    return;
                case 21:
                    PanelGiftRole2ZY_001.OpenPanel();
                    return;
                case 24:
                    PanelGiftSpecialGold.OpenPanel(false);
                    return;
            }
        }
        // On success the pack item is granted, the slots are rebuilt so the pack moves to the
        // bought side, and a charge is logged.
        Payment.self.SetBuy(numId, () => {

            PaymentData.self.BuyPaymentItem(numId, 1);
            ShowDetials();

            ChargeLog log = new ChargeLog(numId, 1);
            Logment.self.setCharge(log);
        });
    }
}
