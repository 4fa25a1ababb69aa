/*
 * On each enable, hides both object lists and then shows exactly one of them.
 */
using UnityEngine;

public class BtnLimitByLT : MonoBehaviour
{
	[Header("隐藏正常现实")]
	public GameObject[] nomalShowList;

	[Header("联通限制显示")]
	public GameObject[] showLimitLTList;

	void OnEnable()
	{
		Hide();
		// The 联通 channel gets the limited list; every other channel gets the normal list.
		if (AldeniaManager.self.GetChannelID() == ChannelID.联通)
		{
			for (int i = 0; i < showLimitLTList.Length; i++)
			{
				showLimitLTList[i].SetActive(true);
			}
		}
		else
		{
			for (int i = 0; i < nomalShowList.Length; i++)
			{
				nomalShowList[i].SetActive(true);
			}
		}
	}

	void Hide()
	{
		for (int i = 0; i < nomalShowList.Length; i++)
		{
			nomalShowList[i].SetActive(false);
		}

		for (int i = 0; i < showLimitLTList.Length; i++)
		{
			showLimitLTList[i].SetActive(false);
		}
	}
}
