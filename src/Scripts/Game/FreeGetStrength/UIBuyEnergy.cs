/*
 * The stamina purchase dialog opened by EnergyMgr.ShowBuyBoard, which passes the amount, diamond
 * price, purchases made and recovery minutes into SetInfo. Awake finds child Text and Button
 * objects by name, so those names must exist directly under this transform. Buy asks EnergyMgr to
 * spend diamonds, and the dialog's parent object is destroyed either way. When the purchase fails,
 * the diamond gift popup opens with the shown price.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIBuyEnergy : MonoBehaviour
{
    private Text m_titleText;
    private Text m_littleTitleText;
    private Text m_needDiamondText;
    private Text m_buyCountText;
    private Text m_tipText;
    private Button m_buyButton;
    private Button m_cancelButton;

    private void Awake()
    {
        m_titleText = transform.Find("TitleText").GetComponent<Text>();
        m_littleTitleText = transform.Find("LittleTitleText").GetComponent<Text>();
        m_needDiamondText = transform.Find("NeedDiamondText").GetComponent<Text>();
        m_buyCountText = transform.Find("BuyCountText").GetComponent<Text>();
        m_tipText = transform.Find("TipText").GetComponent<Text>();
        m_buyButton = transform.Find("BuyButton").GetComponent<Button>();
        m_cancelButton = transform.Find("CancelButton").GetComponent<Button>();
    }
    public void SetInfo(string title,int addEnergy,int needDiamond,int buyCount,int recoverTime)
    {
        m_littleTitleText.text = string.Format( "是 否 确 认 购 买 <color=#28ff00>{0}</color> 体 力, 需 要 消 耗",addEnergy);
        m_needDiamondText.text = needDiamond.ToString();
        m_buyCountText.text = string.Format("(今天购买了 {0} 次)", buyCount);
        m_tipText.text = string.Format("提 示 : 体 力 每 {0} 分 钟 恢 复 1 点", recoverTime);

        // The listeners are attached here rather than in Awake, so Buy and Cancel respond only
        // after SetInfo has filled the texts.
        m_buyButton.onClick.AddListener(Buy);
        m_cancelButton.onClick.AddListener(Cancel);
    }

    private void Buy()
    {
        if (EnergyMgr.Instance.BuyEnergy())
        {
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
            Cancel();
        }
        else
        {
            Cancel();
            // The price is parsed back from the displayed text, which SetInfo filled with
            // needDiamond.ToString.
            PopUiManager.GetInstance().ShowDiamondGift(int.Parse(m_needDiamondText.text));
        }

    }

    private void Cancel()
    {
		AudioMusicManager.PlayEffectByID ("UI_button");
        // Destroying the parent removes the whole board, so EnergyMgr's check then sees it as gone
        // and lets a new board open.
        Destroy(this.transform.parent.gameObject);
    }


    private void OnDestory()
    {
        m_buyButton.onClick.RemoveAllListeners();
        m_cancelButton.onClick.RemoveAllListeners();
    }
}
