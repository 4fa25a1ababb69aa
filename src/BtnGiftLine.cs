/*
 * Shows a gift entry button while a gift is still unbought and opens the first unbought gift panel
 * when it is clicked. Update recomputes visibility every frame from saved purchase flags. On
 * channels where JudgeChannel is true, only the QGLW gift decides visibility. Elsewhere the two
 * role gifts also count.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnGiftLine : MonoBehaviour
{
	public Button btnThis;
	void Start()
	{

	}
	void Update()
	{
		if (AldeniaManager.self.JudgeChannel())
		{
			if (Data.self.saveBuyGiftQGLW)
			{
				this.gameObject.SetActive(false);
			}
			else
			{
				this.gameObject.SetActive(true);
			}
		}
		else
		{
			if (Data.self.saveBuyGiftQGLW && PanelGiftRole1CJ.CheckBuy() && PanelGiftRole2WD.CheckBuy())
			{
				this.gameObject.SetActive(false);
			}
			else
			{
				this.gameObject.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Gifts are tried in a fixed order: QGLW, then role 1, then role 2. Only the first unbought
	/// one opens. The page-jump log is sent only when a panel actually opened.
	/// </summary>
	public void BtnGift()
	{
		bool _isOpen = true;
		PageLog log = new PageLog();
		log.SetPageLogType(PageEnum.Page_Btn);
		log.SetGoalPage("礼包");
		if (!Data.self.saveBuyGiftQGLW)
		{
			log.SetRemark(LogmentMgr.self.GetLogmentPathName(LogmentPathEnum.Path_QGLW));
			PanelGiftQGLW.OpenPanel();
		}
		else if (!PanelGiftRole1CJ.CheckBuy())
		{
			log.SetRemark(LogmentMgr.self.GetLogmentPathName(LogmentPathEnum.Path_CJHT));
			PanelGiftRole1CJ.OpenPanel(false, false);
		}
		else if (!PanelGiftRole2WD.CheckBuy())
		{
			log.SetRemark(LogmentMgr.self.GetLogmentPathName(LogmentPathEnum.Path_WDXR));
			PanelGiftRole2WD.OpenPanel(false);
		}
		else
		{
			_isOpen = false;
		}

		if (_isOpen)
		{
			Logment.self.setPageGoto(log);
		}
		
		
	}
}
